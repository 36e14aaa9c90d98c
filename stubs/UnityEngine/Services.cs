// Stand-in for the Unity engine's services: Time, Input, Screen, Application, PlayerPrefs, Debug,
// AndroidJavaClass and the script attributes. The host (the start or a test) sets what Input,
// Screen and the player settings read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// One fixed step per frame.
        /// </summary>
        public const float step = 0.02f;

        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Read-only here and fixed at 0.02 s, while Unity lets scripts set fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime => step;
        /// <summary>
        /// Counts fixed steps, as unscaledTime does, while Unity reads a real clock.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;

        internal static void Advance()
        {
            // Each frame here lasts exactly one step of scaled time, while Unity's deltaTime is
            // the real length of the last frame.
            deltaTime = step * timeScale;
            unscaledDeltaTime = step;
            time += deltaTime;
            unscaledTime += step;
        }

        internal static void Reset()
        {
            time = unscaledTime = deltaTime = unscaledDeltaTime = 0;
            timeScale = 1;
        }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttonsDown = new HashSet<string>();
        static bool mouseDown;
        static bool mouseUp;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// An axis that was never set gives 0 here, while Unity throws for a name its input
        /// settings do not define.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        // The host's side: what the next frames read.

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void PressButton(string buttonName) => buttonsDown.Add(buttonName);

        public static void SetMouse(float x, float y, bool down = false, bool up = false)
        {
            mousePosition = new Vector3(x, y, 0);
            mouseDown |= down;
            mouseUp |= up;
        }

        internal static void EndFrame()
        {
            buttonsDown.Clear();
            mouseDown = mouseUp = false;
        }

        internal static void Reset()
        {
            EndFrame();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Application
    {
        static string dataPath;

        // Player settings, which the host sets as a build has them.
        public static string companyName { get; set; } = "DefaultCompany";
        public static string productName { get; set; } = "Game";
        public static string bundleIdentifier { get; set; } = "com.company.game";

        internal static bool quitRequested;

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>
        /// Where Unity keeps a Linux player's data, unless the host points it elsewhere.
        /// </summary>
        public static string persistentDataPath
        {
            get => dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", companyName, productName);
            set => dataPath = value;
        }

        /// <summary>
        /// Only prints the address, while Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            quitRequested = true;
        }
    }

    /// <summary>
    /// Kept in a file under persistentDataPath, so the values last between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
        }

        static Store store;
        static string storePath;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store Values
        {
            get
            {
                if (storePath != FilePath)
                {
                    storePath = FilePath;
                    store = File.Exists(storePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(storePath)) : new Store();
                }
                return store;
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(storePath));
            File.WriteAllText(storePath, JsonSerializer.Serialize(store));
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.ints.TryGetValue(key, out int v) ? v : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) => Values.floats.TryGetValue(key, out float v) ? v : defaultValue;

        public static bool HasKey(string key) => Values.ints.ContainsKey(key) || Values.floats.ContainsKey(key);

        /// <summary>
        /// Writes the file on each change, while Unity keeps changes in memory until Save or a
        /// normal quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values.floats.Remove(key);
            store.ints[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Values.ints.Remove(key);
            store.floats[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.ints.Clear();
            store.floats.Clear();
            Save();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// Java classes exist only in an Android player; elsewhere Unity throws here.
    /// </summary>
    public class AndroidJavaClass
    {
        public AndroidJavaClass(string className) =>
            throw new InvalidOperationException("AndroidJavaClass " + className + ": Java classes are only found on Android");

        public void CallStatic(string methodName, params object[] args)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped here, while Unity keeps it in the attribute's header field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
