// A stand-in for the Unity engine: time, input, saved preferences, logs, sound, the camera and the
// screen, as the scripts use them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;

        // A frame is 1/60 s of scaled time.
        public static float deltaTime
        {
            get
            {
                return timeScale / 60f;
            }
        }
    }

    /// <summary>
    /// The values here are 0 and 1 rather than Unity's key codes, so only the names match.
    /// </summary>
    public enum KeyCode
    {
        Space,
        R
    }

    // Set by the host and the tests: presses last one frame, the rest stay until changed.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static List<KeyCode> keysDown = new List<KeyCode>();
        public static bool mouseButtonDown;
        public static float horizontal;

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseButtonDown;
        }

        /// <summary>
        /// This returns the raw value the host set, with no smoothing. An unknown axis name gives 0
        /// here, whereas Unity throws ArgumentException.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return axisName == "Horizontal" ? horizontal : 0f;
        }
    }

    // Kept in memory; written to a file in the working directory and read back in a later run.
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FileName))
                    {
                        foreach (string line in File.ReadAllLines(FileName))
                        {
                            string[] pair = line.Split('\t', 2);
                            values[pair[0]] = pair[1];
                        }
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        /// <summary>
        /// A key stored by SetString with non-numeric text throws FormatException here. Unity keeps
        /// the types apart and returns the default instead.
        /// </summary>
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return HasKey(key) ? float.Parse(Values[key], CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return HasKey(key) ? Values[key] : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        // For the tests.
        public static void DeleteAll()
        {
            values = new Dictionary<string, string>();
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values)
            {
                lines.Add(pair.Key + "\t" + pair.Value);
            }
            File.WriteAllLines(FileName, lines);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }

    public static class Application
    {
        // For the host, as the engine's own quitting event.
        public static event Action quitting;

        public static void Quit()
        {
            PlayerPrefs.Save();
            if (quitting != null)
            {
                quitting();
            }
        }
    }

    public static class Screen
    {
        public static int width = 800;
        public static int height = 600;
    }

    // Orthographic, 5 units from centre to top, so a unit is a tenth of the screen's height.
    public class Camera : Component
    {
        /// <summary>
        /// Any active camera counts here, taking the first in creation order. Unity's Camera.main
        /// takes the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                List<Camera> cameras = Engine.Active<Camera>();
                return cameras.Count > 0 ? cameras[0] : null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float unit = Screen.height / 10f;
            return new Vector3((position.x - transform.position.x) * unit + Screen.width / 2f, (position.y - transform.position.y) * unit + Screen.height / 2f, position.z - transform.position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = Screen.height / 10f;
            return new Vector3((position.x - Screen.width / 2f) / unit + transform.position.x, (position.y - Screen.height / 2f) / unit + transform.position.y, position.z + transform.position.z);
        }
    }

    public class AudioSource : Component
    {
        public float volume = 1f;

        public void Play()
        {
            Console.WriteLine("Sound " + gameObject.name + ", volume " + volume.ToString(CultureInfo.InvariantCulture));
        }
    }

    // Keeps the trigger's name; nothing animates.
    public class Animator : Component
    {
        public string trigger;

        public void SetTrigger(string name)
        {
            trigger = name;
        }
    }

    public class Sprite : Object
    {
        // For the host: a sprite is its name only.
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class Canvas : Component
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class Header : Attribute
    {
        public Header(string header)
        {
        }
    }
}
