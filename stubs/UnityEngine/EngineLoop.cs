// Engine stand-in: the frame loop (not a Unity API). The host registers its scene builder here
// and runs frames; the loop sends Awake, Start, Update and OnDestroy, steps coroutines, animators
// and triggers, and destroys objects at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 60f;

        /// <summary>Creates the objects of the named scene; set by the host.</summary>
        public static Action<string> SceneBuilder;

        static int awakeSuspended;
        static readonly List<Component> awakePending = new List<Component>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> startPending = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Animator> animators = new List<Animator>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static bool inEndOfFrame;

        /// <summary>A scene switch that will happen without waiting for allowSceneActivation.</summary>
        public static bool SceneLoadPending
        {
            get { return SceneManager.pending.Exists(p => p.Value == null || p.Value.allowSceneActivation); }
        }

        /// <summary>An active object made since the last frame that has not had its Start yet.</summary>
        public static bool StartPending
        {
            get { return startPending.Exists(b => !b.destroyed && b.isActiveAndEnabled); }
        }

        /// <summary>
        /// Unlike Unity's player loop, this never sends an OnEnable, OnDisable, FixedUpdate or
        /// LateUpdate message.
        /// </summary>
        public static void RunFrame()
        {
            Time.BeginFrame();
            SceneManager.ProcessPending();
            RemoteSettings.OnFrame();
            foreach (MonoBehaviour behaviour in startPending.ToArray())
            {
                if (behaviour.destroyed || !behaviour.isActiveAndEnabled) continue;
                startPending.Remove(behaviour);
                SendMessage(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.destroyed || !behaviour.isActiveAndEnabled || startPending.Contains(behaviour)) continue;
                SendMessage(behaviour, "Update");
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && !(c.current is WaitForEndOfFrame) && Ready(c)) Step(c);
            }
            foreach (Animator animator in animators.ToArray())
            {
                animator.Advance();
            }
            // Trigger messages come after Update and animation here. Unity sends them from the
            // physics step, which runs before Update.
            Physics2D.TriggerStep();
            inEndOfFrame = true;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.current is WaitForEndOfFrame && Time.frameCount >= c.waitFrame) Step(c);
            }
            inEndOfFrame = false;
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 0.001);
            for (int i = 0; i < frames; i++) RunFrame();
        }

        /// <summary>Destroys every object and clears the engine's state, for a fresh start.</summary>
        public static void Reset()
        {
            SceneManager.Reset();
            destroyQueue.Clear();
            coroutines.Clear();
            behaviours.Clear();
            startPending.Clear();
            awakePending.Clear();
            animators.Clear();
            awakeSuspended = 0;
            Physics2D.Reset();
            RemoteSettings.Reset();
            Analytics.Analytics.Reset();
            Time.Reset();
            Input.EndFrame();
        }

        // ---- messages

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                if (t.Assembly == typeof(Object).Assembly) break;
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == name && method.GetParameters().Length <= 1)
                    {
                        found = method;
                        break;
                    }
                }
                if (found != null) break;
            }
            methodCache[key] = found;
            return found;
        }

        internal static object Invoke(object target, MethodInfo method, object value)
        {
            object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>Like Unity, an exception in a message is logged and the frame goes on.</summary>
        static void SendMessage(MonoBehaviour behaviour, string name)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), name);
            if (method == null) return;
            try
            {
                Invoke(behaviour, method, null);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }

        // ---- component life

        internal static void SuspendAwake() { awakeSuspended++; }

        internal static void ResumeAwake()
        {
            if (--awakeSuspended > 0) return;
            Component[] list = awakePending.ToArray();
            awakePending.Clear();
            foreach (Component component in list)
            {
                if (!component.destroyed && component.gameObject.activeInHierarchy) Awake(component);
            }
        }

        internal static void OnComponentAdded(Component component)
        {
            if (!component.gameObject.activeInHierarchy) return;
            if (awakeSuspended > 0) awakePending.Add(component);
            else Awake(component);
        }

        internal static void OnActivated(GameObject go)
        {
            foreach (Component component in go.GetComponentsInChildren<Component>())
            {
                if (!component.awoken)
                {
                    if (awakeSuspended > 0)
                    {
                        if (!awakePending.Contains(component)) awakePending.Add(component);
                    }
                    else
                    {
                        Awake(component);
                    }
                }
                else if (component is Animator)
                {
                    ((Animator)component).PlayDefault();
                }
            }
        }

        internal static void OnDeactivated(GameObject go)
        {
            // Only stops coroutines. Unity would also send OnDisable to each enabled behaviour.
            foreach (MonoBehaviour behaviour in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                StopCoroutines(behaviour, c => true);
            }
        }

        static void Awake(Component component)
        {
            if (component.awoken) return;
            component.awoken = true;
            if (component is Animator)
            {
                animators.Add((Animator)component);
                ((Animator)component).PlayDefault();
            }
            AudioSource source = component as AudioSource;
            // Plays only at the first Awake. Unity plays a playOnAwake source each time it becomes
            // enabled, including when its object is reactivated.
            if (source != null && source.playOnAwake && source.clip != null) source.Play();
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour == null) return;
            behaviours.Add(behaviour);
            startPending.Add(behaviour);
            SendMessage(behaviour, "Awake");
        }

        internal static void DeferDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Component component in go.ComponentList.ToArray())
                {
                    DestroyComponent(component);
                }
                foreach (Transform child in go.transform.ChildList.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                go.destroyed = true;
                go.transform.destroyed = true;
                Transform parent = go.transform.parent;
                if (parent != null) parent.ChildList.Remove(go.transform);
                else SceneManager.RemoveRoot(go);
                return;
            }
            Component c = obj as Component;
            // Destroying a Transform on its own does nothing here. Unity refuses it too, but logs
            // an error.
            if (c != null && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.ComponentList.Remove(c);
            }
        }

        static void DestroyComponent(Component component)
        {
            if (component.destroyed || component is Transform) return;
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                StopCoroutines(behaviour, c => true);
                // Unity sends OnDisable before OnDestroy, but only OnDestroy is sent here.
                if (behaviour.awoken) SendMessage(behaviour, "OnDestroy");
                behaviours.Remove(behaviour);
                startPending.Remove(behaviour);
            }
            if (component is Animator) animators.Remove((Animator)component);
            component.destroyed = true;
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner == owner && match(c))
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
            }
        }

        static bool Ready(Coroutine c)
        {
            object current = c.current;
            if (current == null) return Time.frameCount > c.waitFrame;
            if (current is WaitForSeconds) return Time.frameCount > c.waitFrame && Time.time >= c.waitUntil;
            if (current is CustomYieldInstruction) return !((CustomYieldInstruction)current).keepWaiting;
            if (current is AsyncOperation) return ((AsyncOperation)current).isDone;
            if (current is Coroutine) return false;
            return Time.frameCount > c.waitFrame;
        }

        static void Step(Coroutine c)
        {
            while (true)
            {
                bool more;
                try
                {
                    more = c.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    more = false;
                }
                if (c.done) return;
                if (!more)
                {
                    Finish(c);
                    return;
                }
                object current = c.routine.Current;
                if (current is IEnumerator)
                {
                    current = StartCoroutine(c.owner, (IEnumerator)current, null);
                }
                c.current = current;
                c.waitFrame = Time.frameCount;
                if (current is WaitForSeconds) c.waitUntil = Time.time + ((WaitForSeconds)current).seconds;
                if (current is WaitForEndOfFrame) c.waitFrame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
                Coroutine inner = current as Coroutine;
                if (inner != null)
                {
                    if (!inner.done)
                    {
                        inner.waiters.Add(c);
                        return;
                    }
                    continue;
                }
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
            foreach (Coroutine waiter in c.waiters)
            {
                if (!waiter.done && waiter.current == c) Step(waiter);
            }
        }
    }
}
