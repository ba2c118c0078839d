// Engine stand-in: GameObject, its components, activation, lookup by name, tag and message.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> ComponentList = new List<Component>();
        internal bool activeSelfValue = true;
        internal SceneData sceneData;
        Transform transformValue;

        /// <summary>
        /// Any string can be stored here, unlike Unity, whose tag setter throws for a tag not
        /// defined in the Tag Manager.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false, true) { }

        internal GameObject(string name, bool rect, bool joinScene)
        {
            this.name = name;
            transformValue = rect ? new RectTransform() : new Transform();
            AttachComponent(transformValue);
            if (joinScene) SceneManager.AddRoot(this);
        }

        public Transform transform { get { return transformValue; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfValue) return false;
                Transform parent = transformValue.parent;
                return parent == null ? sceneData != null : parent.gameObject.activeInHierarchy;
            }
        }

        public Scene scene
        {
            get
            {
                Transform root = transformValue;
                while (root.parent != null) root = root.parent;
                return new Scene(root.gameObject.sceneData);
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            bool wasActive = activeInHierarchy;
            activeSelfValue = value;
            bool isActive = activeInHierarchy;
            if (!wasActive && isActive) EngineLoop.OnActivated(this);
            if (wasActive && !isActive) EngineLoop.OnDeactivated(this);
        }

        internal void AttachComponent(Component component)
        {
            component.gameObjectValue = this;
            ComponentList.Add(component);
        }

        internal void ReplaceTransform(RectTransform rect)
        {
            rect.gameObjectValue = this;
            rect.CopyLocal(transformValue);
            rect.TakeHierarchy(transformValue);
            ComponentList[0] = rect;
            transformValue = rect;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transformValue;
            if (type == typeof(RectTransform))
            {
                if (!(transformValue is RectTransform)) ReplaceTransform(new RectTransform());
                return transformValue;
            }
            if ((typeof(UI.Graphic).IsAssignableFrom(type) || typeof(UI.Selectable).IsAssignableFrom(type) || type == typeof(Canvas))
                && !(transformValue is RectTransform))
            {
                ReplaceTransform(new RectTransform());
            }
            // Only the RectTransform switch above stands in for [RequireComponent]; other required
            // components are not added, unlike Unity, which adds them along with the component.
            Component component = (Component)Activator.CreateInstance(type, true);
            AttachComponent(component);
            EngineLoop.OnComponentAdded(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in ComponentList)
            {
                if (!component.destroyed && type.IsInstanceOfType(component)) return component;
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component component in ComponentList)
            {
                if (!component.destroyed && component.GetType().Name == type) return component;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component component in ComponentList)
            {
                if (!component.destroyed && component is T) list.Add((T)(object)component);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(this, list, includeInactive);
            return list.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeSelfValue) return;
            foreach (Component component in go.ComponentList)
            {
                if (!component.destroyed && component is T) list.Add((T)(object)component);
            }
            foreach (Transform child in go.transformValue.ChildList)
            {
                CollectInChildren(child.gameObject, list, includeInactive);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformValue; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component component in ComponentList.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour == null || behaviour.destroyed) continue;
                MethodInfo method = EngineLoop.FindMethod(behaviour.GetType(), methodName);
                if (method == null) continue;
                received = true;
                EngineLoop.Invoke(behaviour, method, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                // A missing receiver is written to standard error, where Unity logs an error
                // through Debug.LogError.
                Console.Error.WriteLine("SendMessage " + methodName + " has no receiver on " + name);
            }
        }

        public static GameObject Find(string name)
        {
            // Leading slashes are trimmed, so "/A" matches an object named A at any depth, unlike
            // Unity, where a leading slash limits the match to root objects.
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject root in SceneManager.AllRoots())
            {
                GameObject found = FindIn(root, path);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindIn(GameObject go, string[] path)
        {
            if (!go.activeSelfValue) return null;
            if (go.name == path[path.Length - 1] && MatchesParents(go.transform, path)) return go;
            foreach (Transform child in go.transformValue.ChildList)
            {
                GameObject found = FindIn(child.gameObject, path);
                if (found != null) return found;
            }
            return null;
        }

        static bool MatchesParents(Transform t, string[] path)
        {
            for (int i = path.Length - 2; i >= 0; i--)
            {
                t = t.parent;
                if (t == null || t.name != path[i]) return false;
            }
            return true;
        }

        /// <summary>
        /// An undefined tag gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject root in SceneManager.AllRoots())
            {
                GameObject found = FindTagIn(root, tag);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindTagIn(GameObject go, string tag)
        {
            if (!go.activeSelfValue) return null;
            if (go.tag == tag) return go;
            foreach (Transform child in go.transformValue.ChildList)
            {
                GameObject found = FindTagIn(child.gameObject, tag);
                if (found != null) return found;
            }
            return null;
        }
    }
}
