// A stand-in for the Unity engine: objects, components and behaviours, in their plainest form.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only GameObjects can be destroyed here, and their children stay in Engine.objects.
        /// Unity's Destroy takes any Object and destroys children along with their parent.
        /// </summary>
        public static void Destroy(GameObject obj, float t = 0f)
        {
            Engine.destroys[obj] = t;
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.transform.position = original.transform.position;
            copy.transform.parent = parent;
            foreach (Component component in original.components)
            {
                if (!(component is Transform))
                {
                    Component clone = component.Clone();
                    clone.gameObject = copy;
                    copy.components.Add(clone);
                }
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get
            {
                return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array here, whereas Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.FindAll(obj => obj.activeInHierarchy && obj.tag == tag).ToArray();
        }

        // For the host and the tests.
        public static GameObject Find(string name)
        {
            return Engine.objects.Find(obj => obj.activeInHierarchy && obj.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get
            {
                return gameObject.transform;
            }
        }

        internal Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Calls the behaviour's own message method, private or not, as the engine does.
        internal void Call(string method, params object[] args)
        {
            MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
            {
                info.Invoke(this, args);
            }
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// This is a plain field, so moving a parent does not move its children, unlike Unity's
        /// Transform.
        /// </summary>
        public Vector3 position;
        public Transform parent;
    }

    public class RectTransform : Component
    {
        public Vector2 anchoredPosition;
    }
}
