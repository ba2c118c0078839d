// Engine stand-in: time, input, screen, application, device information and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            unscaledDeltaTime = EngineLoop.FrameTime;
            deltaTime = EngineLoop.FrameTime * timeScale;
            time += deltaTime;
            realtimeSinceStartup += unscaledDeltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1;
            deltaTime = 0;
            unscaledDeltaTime = 0;
            time = 0;
            realtimeSinceStartup = 0;
            frameCount = 0;
        }
    }

    public static class Input
    {
        static bool buttonDown;

        /// <summary>Set by the host for the frame of a tap.</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButtonDown(int button)
        {
            // Only the left button is ever reported down, while Unity reports the other buttons
            // too.
            return button == 0 && buttonDown;
        }

        /// <summary>Host call (not a Unity API): the next frame sees the left button go down here.</summary>
        public static void PressMouseButton(Vector3 position)
        {
            mousePosition = position;
            buttonDown = true;
        }

        internal static void EndFrame() { buttonDown = false; }
    }

    public enum ScreenOrientation
    {
        Portrait,
        PortraitUpsideDown,
        LandscapeLeft,
        LandscapeRight
    }

    /// <summary>The host sets the screen; the default is a 1080x1920 portrait phone at 480 dpi.</summary>
    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static float dpi = 480;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
    }

    public enum SystemLanguage
    {
        Chinese,
        English,
        Japanese,
        ChineseSimplified,
        ChineseTraditional,
        Unknown
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Set by the host.</summary>
        public static string persistentDataPath = "save";
        /// <summary>
        /// This stays fixed unless the host sets it, where Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage = SystemLanguage.Japanese;

        /// <summary>
        /// Nothing in this stub raises the event, unlike Unity, which raises it for each log
        /// message.
        /// </summary>
        public static event LogCallback logMessageReceivedThreaded;

        public static void OpenURL(string url)
        {
            // This only prints the URL, while Unity opens it in the browser or a matching app.
            Console.WriteLine("OpenURL " + url);
        }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
        public static string deviceModel { get { return Environment.MachineName; } }
        /// <summary>
        /// This is always true here, where Unity reports whether the device can vibrate.
        /// </summary>
        public static bool supportsVibration { get { return true; } }
    }

    /// <summary>The console stands in for the vibrator (Vibrate prints); the activity indicator has no state.</summary>
    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.WriteLine("Vibrate");
        }

        public static void StopActivityIndicator() { }
    }

    /// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string loadedPath;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Store Data
        {
            get
            {
                if (store == null || loadedPath != FilePath)
                {
                    loadedPath = FilePath;
                    store = File.Exists(loadedPath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(loadedPath)) : new Store();
                }
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Data.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            float value;
            return Data.floats.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Data.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { Data.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Data.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Data.strings[key] = value; Save(); }

        public static void DeleteAll()
        {
            store = new Store();
            loadedPath = FilePath;
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }
}
