// Engine stand-in: scenes, synchronous and asynchronous scene loads through the host's scene builder.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    internal sealed class SceneData
    {
        internal readonly string name;
        internal readonly List<GameObject> roots = new List<GameObject>();
        internal SceneData(string name) { this.name = name; }
    }

    public struct Scene
    {
        readonly SceneData data;

        internal Scene(SceneData data) { this.data = data; }

        public string name { get { return data != null ? data.name : string.Empty; } }
        public int rootCount { get { return data != null ? data.roots.Count : 0; } }

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            if (data != null) rootGameObjects.AddRange(data.roots);
        }
    }

    public static class SceneManager
    {
        internal static SceneData active = new SceneData(string.Empty);
        internal static readonly SceneData dontDestroy = new SceneData("DontDestroyOnLoad");
        internal static readonly List<KeyValuePair<string, AsyncOperation>> pending = new List<KeyValuePair<string, AsyncOperation>>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene(active); }

        /// <summary>Switches at the start of the next frame.</summary>
        public static void LoadScene(string sceneName)
        {
            pending.RemoveAll(p => p.Value != null && !p.Value.allowSceneActivation);
            pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, null));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, operation));
            return operation;
        }

        /// <summary>
        /// The first pending load: a synchronous one switches now; an asynchronous one is loaded
        /// (progress 0.9) the first frame and switches the frame after allowSceneActivation is true.
        /// </summary>
        internal static void ProcessPending()
        {
            if (pending.Count == 0) return;
            KeyValuePair<string, AsyncOperation> first = pending[0];
            AsyncOperation operation = first.Value;
            if (operation != null)
            {
                if (operation.progress < 0.9f)
                {
                    operation.progress = 0.9f;
                    return;
                }
                if (!operation.allowSceneActivation) return;
            }
            pending.RemoveAt(0);
            Switch(first.Key);
            if (operation != null)
            {
                operation.progress = 1;
                operation.isDone = true;
            }
        }

        static void Switch(string sceneName)
        {
            foreach (GameObject root in active.roots.ToArray())
            {
                EngineLoop.DestroyNow(root);
            }
            active = new SceneData(sceneName);
            EngineLoop.SuspendAwake();
            if (EngineLoop.SceneBuilder != null) EngineLoop.SceneBuilder(sceneName);
            EngineLoop.ResumeAwake();
            // Every load here replaces the active scene and reports LoadSceneMode.Single. Unlike
            // Unity, this stub has no LoadScene overload that takes an additive mode.
            if (sceneLoaded != null) sceneLoaded(new Scene(active), LoadSceneMode.Single);
        }

        internal static void AddRoot(GameObject go)
        {
            if (go.sceneData != null) return;
            go.sceneData = active;
            active.roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            if (go.sceneData == null) return;
            go.sceneData.roots.Remove(go);
            go.sceneData = null;
        }

        internal static void MoveToDontDestroy(GameObject go)
        {
            if (go.transform.parent != null || go.sceneData == null) return;
            go.sceneData.roots.Remove(go);
            go.sceneData = dontDestroy;
            dontDestroy.roots.Add(go);
        }

        internal static int RootIndex(GameObject go)
        {
            return go.sceneData != null ? go.sceneData.roots.IndexOf(go) : 0;
        }

        internal static void SetRootIndex(GameObject go, int index)
        {
            if (go.sceneData == null) return;
            List<GameObject> roots = go.sceneData.roots;
            roots.Remove(go);
            roots.Insert(Math.Max(0, Math.Min(index, roots.Count)), go);
        }

        internal static List<GameObject> AllRoots()
        {
            List<GameObject> all = new List<GameObject>(active.roots);
            all.AddRange(dontDestroy.roots);
            return all;
        }

        internal static void Reset()
        {
            pending.Clear();
            sceneLoaded = null;
            foreach (GameObject root in AllRoots()) EngineLoop.DestroyNow(root);
            active = new SceneData(string.Empty);
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
