// Engine stand-in: small working replacements of the services the game reaches through the
// engine: remote settings from a file, analytics to a log file, HTTP GET, and the device's
// auto-test helper.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Values come from RemoteSettings.json in persistentDataPath. When that file is present the
    /// service has answered, and Updated is raised once, on the first frame.
    /// </summary>
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
        static bool answered;

        internal static void OnFrame()
        {
            if (answered) return;
            answered = true;
            string file = Path.Combine(Application.persistentDataPath, "RemoteSettings.json");
            if (!File.Exists(file)) return;
            values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file));
            if (Updated != null) Updated();
        }

        public static int GetInt(string key, int defaultValue)
        {
            JsonElement value;
            return values.TryGetValue(key, out value) ? value.GetInt32() : defaultValue;
        }

        internal static void Reset()
        {
            Updated = null;
            values = new Dictionary<string, JsonElement>();
            answered = false;
        }
    }

    /// <summary>
    /// An HTTP GET that runs in the background. isDone waits for the answer (or the failure), so
    /// no engine frame passes before it and the outcome depends only on the server.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task<byte[]> request;

        public WWW(string url)
        {
            request = client.GetByteArrayAsync(url);
        }

        public bool isDone { get { return ((IAsyncResult)request).AsyncWaitHandle.WaitOne(); } }

        public byte[] bytes { get { return request.IsCompletedSuccessfully ? request.Result : new byte[0]; } }

        public string error { get { return request.IsFaulted ? request.Exception.GetBaseException().Message : request.IsCanceled ? "Request timeout" : null; } }
    }

    /// <summary>Only the device's auto-test helper class, com.zalrito.autotest.AutoTestUtility.</summary>
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            CallStatic<object>(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className != "com.zalrito.autotest.AutoTestUtility") throw new InvalidOperationException("No Java class " + className);
            switch (methodName)
            {
                case "requirePermission":
                    return default(T);
                case "hasPermission":
                    return (T)(object)true;
                case "saveScreenShot":
                    Texture2D frame = new Texture2D(Screen.width, Screen.height);
                    frame.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
                    string path = (string)args[0];
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllBytes(path, frame.EncodeToPNG());
                    return (T)(object)true;
            }
            throw new InvalidOperationException("No Java method " + methodName);
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    /// <summary>Each event is one line appended to analytics.log in persistentDataPath.</summary>
    public static class Analytics
    {
        static string userId = string.Empty;

        internal static void Reset() { userId = string.Empty; }

        public static AnalyticsResult SetUserId(string id)
        {
            userId = id;
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            string line = customEventName + "\tuser=" + userId;
            foreach (KeyValuePair<string, object> pair in eventData) line += "\t" + pair.Key + "=" + pair.Value;
            File.AppendAllText(Path.Combine(Application.persistentDataPath, "analytics.log"), line + "\n");
            return AnalyticsResult.Ok;
        }
    }
}
