// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): time, input, screen,
// settings, the application, and the frame loop that the host drives (Engine, not a Unity type).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1f;
    }

    public enum KeyCode
    {
        Escape,
        Joystick1Button0, Joystick1Button1, Joystick1Button2, Joystick1Button3,
        Joystick1Button4, Joystick1Button5, Joystick1Button6, Joystick1Button7,
        Joystick1Button8, Joystick1Button9, Joystick1Button10, Joystick1Button11,
        Joystick1Button12, Joystick1Button13, Joystick1Button14, Joystick1Button15
    }

    /// <summary>The host sets what is held in each frame; presses and releases follow from the last frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        public static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        static bool lastMouseHeld;
        static HashSet<KeyCode> lastKeysHeld = new HashSet<KeyCode>();

        internal static void EndFrame()
        {
            lastMouseHeld = mouseHeld;
            lastKeysHeld = new HashSet<KeyCode>(keysHeld);
        }

        /// <summary>
        /// Only button 0 is ever reported as held, so every other button gives false, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !lastMouseHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && lastMouseHeld; }
        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysHeld.Contains(key) && !lastKeysHeld.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !keysHeld.Contains(key) && lastKeysHeld.Contains(key); }
    }

    /// <summary>A portrait phone, unless the host gives another size.</summary>
    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            // The camera is found by the object's name, whereas Unity's Camera.main looks for the
            // camera tagged MainCamera.
            get { return GameObject.Find("Main Camera")?.GetComponent<Camera>(); }
        }

        /// <summary>The stand-in's screen shows the world one to one.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }
    }

    /// <summary>Seeded alike on every run, so that a run can be played again.</summary>
    public static class Random
    {
        /// <summary>
        /// NextDouble stays below 1, so the result never reaches max, unlike Unity's float Range,
        /// which can return max.
        /// </summary>
        static System.Random generator = new System.Random(1);

        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                Vector2 point;
                do
                {
                    point = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                } while (point.x * point.x + point.y * point.y > 1f);
                return point;
            }
        }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer }

    public static class Application
    {
        /// <summary>The game is built for Android; tests may set another.</summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string identifier = "com.example.game";

        public static void LoadLevel(string name)
        {
            SceneManager.LoadScene(name);
        }

        /// <summary>The phone's browser: the address goes to the log.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            // This only writes to the log, so the run goes on and no OnApplicationQuit is sent,
            // unlike Unity, which closes the app.
            Debug.Log("Application.Quit");
        }
    }

    public static class SystemInfo
    {
        /// <summary>The same on every run of one machine.</summary>
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>The frame loop of the engine, driven by the host: one Step a frame of 1/60 s.</summary>
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> destroyed = new List<GameObject>();
        public static int frameCount;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Step()
        {
            frameCount++;
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            Physics2D.Simulate();

            List<MonoBehaviour> scripts = Scripts().FindAll(Runs);
            foreach (MonoBehaviour script in scripts)
            {
                // Only Start, Update, coroutines and OnGUI run each frame, so Awake, OnEnable,
                // FixedUpdate and LateUpdate are never sent, unlike Unity.
                if (!script.started)
                {
                    script.started = true;
                    Send(script, "Start");
                }
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (Runs(script))
                {
                    Send(script, "Update");
                }
            }
            foreach (MonoBehaviour script in Scripts())
            {
                foreach (Routine routine in script.routines.ToArray())
                {
                    if (!script.gameObject.activeInHierarchy || (routine.Ready() && !routine.Advance()))
                    {
                        script.routines.Remove(routine);
                    }
                }
            }
            // OnGUI is called once a frame here, whereas Unity calls it once for each GUI event,
            // which is usually more than once a frame.
            GUI.label = null;
            foreach (MonoBehaviour script in Scripts())
            {
                if (Runs(script))
                {
                    Send(script, "OnGUI");
                }
            }

            foreach (GameObject gameObject in destroyed.ToArray())
            {
                Remove(gameObject);
            }
            destroyed.Clear();
            Input.EndFrame();
            SceneManager.LoadPending();
        }

        /// <summary>Sends OnApplicationQuit to the scripts, as the app closes.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour script in Scripts())
            {
                Send(script, "OnApplicationQuit");
            }
        }

        /// <summary>Sends OnDestroy to the scripts of the active objects, as their scene unloads, and drops the objects.</summary>
        internal static void Unload()
        {
            foreach (MonoBehaviour script in Scripts().FindAll(s => s.gameObject.activeInHierarchy))
            {
                Send(script, "OnDestroy");
            }
            objects.Clear();
        }

        static bool Runs(MonoBehaviour script)
        {
            return script.enabled && script.gameObject.activeInHierarchy && objects.Contains(script.gameObject);
        }

        static void Remove(GameObject gameObject)
        {
            if (!objects.Remove(gameObject))
            {
                return;
            }
            foreach (Transform child in gameObject.transform)
            {
                Remove(child.gameObject);
            }
            gameObject.transform.SetParent(null, false);
            foreach (Component component in gameObject.components)
            {
                if (component is MonoBehaviour script)
                {
                    Send(script, "OnDestroy");
                }
            }
        }

        static List<MonoBehaviour> Scripts()
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject gameObject in objects.ToArray())
            {
                foreach (Component component in gameObject.components)
                {
                    if (component is MonoBehaviour script)
                    {
                        scripts.Add(script);
                    }
                }
            }
            return scripts;
        }

        /// <summary>Calls a message by name on a script, private or not; an exception is logged and the frame goes on.</summary>
        internal static void Send(MonoBehaviour script, string message, params object[] args)
        {
            Type type = script.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(type, message)] = method;
            }
            try
            {
                method?.Invoke(script, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public bool isLoaded;
    }

    /// <summary>A scene is loaded at the end of the frame: the old scene unloads, its active objects' scripts get OnDestroy, and the host builds the new one.</summary>
    public static class SceneManager
    {
        public static Action<string> build;
        static string loaded;
        static string pending;

        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = loaded, isLoaded = loaded != null };
        }

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            string next = pending;
            pending = null;
            loaded = null;
            Engine.Unload();
            loaded = next;
            build(loaded);
        }
    }
}
