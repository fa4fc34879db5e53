// A stand-in for the Unity engine: the loaded scene's objects, the frame that the host runs, and
// the plainest 2D physics of boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // For the host and the tests.
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        internal static Dictionary<GameObject, float> destroys = new Dictionary<GameObject, float>();

        public static void Frame()
        {
            SceneManagement.SceneManager.LoadPending();
            List<MonoBehaviour> behaviours = Active<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Call("Update");
                }
            }
            foreach (Rigidbody2D body in Active<Rigidbody2D>())
            {
                Move(body);
            }
            foreach (GameObject obj in new List<GameObject>(destroys.Keys))
            {
                destroys[obj] -= Time.deltaTime;
                if (destroys[obj] <= 0f)
                {
                    destroys.Remove(obj);
                    objects.Remove(obj);
                }
            }
            Input.keysDown.Clear();
            Input.mouseButtonDown = false;
        }

        public static List<T> Active<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject obj in objects)
            {
                if (obj.activeInHierarchy)
                {
                    foreach (Component component in obj.components)
                    {
                        if (component is T match)
                        {
                            found.Add(match);
                        }
                    }
                }
            }
            return found;
        }

        // Moves the body, then pushes it out of each box it overlaps, turns its velocity away on the
        // axis of least overlap and tells its behaviours.
        private static void Move(Rigidbody2D body)
        {
            // This stub's physics differs from Unity's in four ways. It applies no gravity. It
            // always reflects velocity on contact, whatever the material. It runs after Update
            // rather than before it. It sends OnCollisionEnter2D only to the moving body's
            // behaviours, not to the object that was hit.
            Transform t = body.transform;
            t.position = new Vector3(t.position.x + body.velocity.x * Time.deltaTime, t.position.y + body.velocity.y * Time.deltaTime, t.position.z);
            BoxCollider2D box = body.gameObject.GetComponent<BoxCollider2D>();
            if (box == null)
            {
                return;
            }
            foreach (BoxCollider2D other in Active<BoxCollider2D>())
            {
                if (other == box || !body.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Vector3 a = t.position;
                Vector3 b = other.transform.position;
                float overlapX = (box.size.x + other.size.x) / 2 - Math.Abs(a.x - b.x);
                float overlapY = (box.size.y + other.size.y) / 2 - Math.Abs(a.y - b.y);
                if (overlapX <= 0f || overlapY <= 0f)
                {
                    continue;
                }
                if (overlapX < overlapY)
                {
                    float side = Math.Sign(a.x - b.x);
                    t.position = new Vector3(a.x + side * overlapX, a.y, a.z);
                    body.velocity = new Vector2(side * Math.Abs(body.velocity.x), body.velocity.y);
                }
                else
                {
                    float side = Math.Sign(a.y - b.y);
                    t.position = new Vector3(a.x, a.y + side * overlapY, a.z);
                    body.velocity = new Vector2(body.velocity.x, side * Math.Abs(body.velocity.y));
                }
                Collision2D collision = new Collision2D();
                collision.gameObject = other.gameObject;
                collision.collider = other;
                ContactPoint2D contact = new ContactPoint2D();
                contact.point = new Vector2(Math.Clamp(t.position.x, b.x - other.size.x / 2, b.x + other.size.x / 2), Math.Clamp(t.position.y, b.y - other.size.y / 2, b.y + other.size.y / 2));
                collision.contacts = new ContactPoint2D[] { contact };
                foreach (MonoBehaviour behaviour in body.gameObject.components.FindAll(c => c is MonoBehaviour))
                {
                    behaviour.Call("OnCollisionEnter2D", collision);
                }
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Component
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
        public ContactPoint2D[] contacts;

        public Transform transform
        {
            get
            {
                return gameObject.transform;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        private static List<Scene> scenes = new List<Scene>();
        private static List<Action> builders = new List<Action>();
        private static Scene active;
        private static int pending = -1;

        // For the host: adds a scene to the build order, with the code that builds its objects.
        public static void AddScene(string name, Action build)
        {
            Scene scene = new Scene();
            scene.name = name;
            scene.buildIndex = scenes.Count;
            scenes.Add(scene);
            builders.Add(build);
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            // An index outside the build order throws ArgumentOutOfRangeException at the next
            // Frame here, where Unity logs an error and loads nothing.
            pending = sceneBuildIndex;
        }

        /// <summary>
        /// An unknown name leaves pending at -1 here, so nothing loads and nothing is logged,
        /// whereas Unity logs an error.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            pending = scenes.FindIndex(scene => scene.name == sceneName);
        }

        // The load takes effect at the start of the frame after LoadScene.
        internal static void LoadPending()
        {
            if (pending < 0)
            {
                return;
            }
            active = scenes[pending];
            pending = -1;
            Engine.objects.Clear();
            Engine.destroys.Clear();
            builders[active.buildIndex]();
        }
    }
}
