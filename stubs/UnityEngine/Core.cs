// Stand-in for the Unity engine (not Unity itself): time, input set by the host, the log on
// standard output, the application, PlayerPrefs kept in a plain file, and Resources read from the
// project's Resources/ folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(Convert.ToString(message));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        static string lastException;

        /// <summary>
        /// Goes to standard error, as Unity's player log is not the screen; a repeat of the last
        /// exception (a callback failing every frame) is written once.
        /// </summary>
        public static void LogException(Exception e)
        {
            string text = e.GetType().Name + ": " + e.Message + " at " + e.TargetSite?.DeclaringType?.Name + "." + e.TargetSite?.Name;
            if (text != lastException)
            {
                lastException = text;
                Console.Error.WriteLine("Exception: " + e);
            }
        }
    }

    public enum KeyCode
    {
        None,
        Tab,
        Escape,
        E,
        X,
        UpArrow,
        DownArrow,
        LeftArrow,
        RightArrow,
        Mouse0,
    }

    /// <summary>
    /// Keys, mouse buttons and axes as the host sets them; a key pressed this frame reads as down
    /// until the frame ends.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key))
            {
                down.Add(key);
            }
            else if (!pressed && held.Remove(key))
            {
                up.Add(key);
            }
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return held.Contains(KeyCode.Mouse0 + button);
        }

        public static float GetAxis(string name)
        {
            return axes.TryGetValue(name, out float value) ? value : 0f;
        }
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        WindowsPlayer,
        Android,
        LinuxPlayer,
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        /// <summary>
        /// Set by Quit; the host ends the program when it sees it.
        /// </summary>
        public static bool QuitRequested { get; set; }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Saved preferences, one "key=value" line each in a plain file (UNITY_PREFS, or
    /// playerprefs.txt in the working folder).
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        public static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("UNITY_PREFS") ?? "playerprefs.txt"; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int eq = line.IndexOf('=');
                            if (eq > 0)
                            {
                                values[line.Substring(0, eq)] = line.Substring(eq + 1);
                            }
                        }
                    }
                }
                return values;
            }
        }

        /// <summary>
        /// Forgets what was read, so that the file is read again (after a test rewrote it).
        /// </summary>
        public static void Reload()
        {
            values = null;
        }

        static void Save()
        {
            var lines = new List<string>();
            foreach (var pair in Values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(FilePath, lines);
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out string value) && int.TryParse(value, out int number) ? number : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>
        /// The project's Resources folder: the nearest "Resources" folder above the running
        /// program.
        /// </summary>
        public static string Folder
        {
            get
            {
                for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                {
                    string candidate = Path.Combine(dir.FullName, "Resources");
                    if (Directory.Exists(candidate))
                    {
                        return candidate;
                    }
                }
                return "Resources";
            }
        }

        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return LoadAs(path, systemTypeInstance);
        }

        public static T Load<T>(string path) where T : Object
        {
            return LoadAs(path, typeof(T)) as T;
        }

        /// <summary>
        /// A prefab file (path.txt) gives its root GameObject, a template that is not in the scene;
        /// a blank art placeholder (any other file) gives an asset of the asked type by its name.
        /// </summary>
        internal static Object LoadAs(string path, Type type)
        {
            string key = path + "|" + type.Name;
            if (!loaded.TryGetValue(key, out Object asset))
            {
                string file = Path.Combine(Folder, path + ".txt");
                if (File.Exists(file))
                {
                    asset = PrefabLoader.Load(file)[0];
                }
                else if (type != typeof(GameObject) && Directory.Exists(Path.GetDirectoryName(Path.Combine(Folder, path))))
                {
                    string[] art = Directory.GetFiles(Path.GetDirectoryName(Path.Combine(Folder, path)), Path.GetFileName(path) + ".*");
                    if (art.Length > 0)
                    {
                        // Untyped, an asset is what its file is: a sound clip or a texture.
                        Type made = type != typeof(Object) ? type : Path.GetExtension(art[0]) == ".wav" ? typeof(AudioClip) : typeof(Texture2D);
                        asset = (Object)Activator.CreateInstance(made);
                        asset.name = Path.GetFileName(path);
                    }
                }
                if (asset != null)
                {
                    loaded[key] = asset;
                }
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }

    public static class Physics
    {
        /// <summary>
        /// The active colliders whose object lies within the sphere (no shapes are simulated).
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var list = new List<Collider>();
            foreach (GameObject go in PlayerLoop.AllObjects())
            {
                Collider c = go.GetComponent<Collider>();
                if (c != null && go.activeInHierarchy && (go.transform.position - position).magnitude <= radius)
                {
                    list.Add(c);
                }
            }
            return list.ToArray();
        }
    }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }
}
