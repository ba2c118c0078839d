// Engine stand-in: UnityEvent, the UI components and the event system (raycasts and clicks).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
    }

    public class UnityEvent
    {
        internal List<PersistentCall> persistentCalls = new List<PersistentCall>();
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        /// <summary>Like Unity, removes the listeners added at run time, not the persistent calls.</summary>
        public void RemoveAllListeners() { listeners.Clear(); }

        /// <summary>Persistent calls (from the prefab) first, then listeners added at run time.</summary>
        public void Invoke()
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (call.target == null) continue;
                MethodInfo method = FindMethod(call.target.GetType(), call.methodName, call.argument);
                if (method == null) throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = parameters.Length == 0 ? null : new object[] { Convert(call.argument, parameters[0].ParameterType) };
                try
                {
                    method.Invoke(call.target, args);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            foreach (UnityAction listener in listeners.ToArray()) listener();
        }

        static MethodInfo FindMethod(Type type, string name, object argument)
        {
            MethodInfo none = null;
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (method.Name != name) continue;
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length == 1 && argument != null && Accepts(parameters[0].ParameterType, argument)) return method;
                if (parameters.Length == 0) none = method;
            }
            return none;
        }

        static bool Accepts(Type type, object argument)
        {
            if (argument is string) return type == typeof(string);
            if (argument is bool) return type == typeof(bool);
            if (argument is double) return type == typeof(int) || type == typeof(float);
            return type.IsInstanceOfType(argument);
        }

        static object Convert(object argument, Type type)
        {
            if (argument is double) return System.Convert.ChangeType(argument, type, CultureInfo.InvariantCulture);
            return argument;
        }

        internal UnityEvent CopyPersistent(Dictionary<Object, Object> map)
        {
            UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (PersistentCall call in persistentCalls)
            {
                copy.persistentCalls.Add(new PersistentCall { target = (Object)Object.CopyValue(call.target, map), methodName = call.methodName, argument = call.argument });
            }
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void Start() { }
    }

    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left,
            Right,
            Middle
        }

        public Vector2 position;
        public InputButton button;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : UIBehaviour
    {
        /// <summary>The first active EventSystem of the loaded scenes.</summary>
        public static EventSystem current
        {
            get
            {
                // The scenes are searched afresh on each call. Unity instead returns the first of
                // the EventSystems it registers as they are enabled.
                foreach (GameObject root in SceneManagement.SceneManager.AllRoots())
                {
                    EventSystem found = root.GetComponentInChildren<EventSystem>();
                    if (found != null) return found;
                }
                return null;
            }
        }

        /// <summary>
        /// Active, enabled raycast-target graphics of enabled canvases whose rectangle holds the
        /// screen point, topmost first: a higher canvas sortingOrder, then later in the hierarchy,
        /// draws on top.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            Camera camera = Camera.main;
            List<KeyValuePair<long, GameObject>> hits = new List<KeyValuePair<long, GameObject>>();
            int order = 0;
            foreach (GameObject root in SceneManagement.SceneManager.AllRoots())
            {
                foreach (UI.Graphic graphic in root.GetComponentsInChildren<UI.Graphic>())
                {
                    order++;
                    // A missing Camera.main hides every graphic in this stub. In Unity,
                    // screen-space overlay canvases are hit without any camera.
                    if (!graphic.enabled || !graphic.raycastTarget || camera == null) continue;
                    Vector3[] corners = new Vector3[4];
                    ((RectTransform)graphic.transform).GetWorldCorners(corners);
                    Vector3 min = camera.WorldToScreenPoint(corners[0]);
                    Vector3 max = camera.WorldToScreenPoint(corners[2]);
                    Vector2 p = eventData.position;
                    if (p.x < min.x || p.x > max.x || p.y < min.y || p.y > max.y) continue;
                    // Unity only casts against canvases that carry a GraphicRaycaster. This stub
                    // tests every graphic, with or without a raycaster or a canvas.
                    Canvas canvas = graphic.GetComponentInParent<Canvas>();
                    if (canvas != null && !canvas.enabled) continue;
                    long key = (long)(canvas != null ? canvas.sortingOrder : 0) * 1000000 + order;
                    hits.Add(new KeyValuePair<long, GameObject>(key, graphic.gameObject));
                }
            }
            hits.Sort((a, b) => b.Key.CompareTo(a.Key));
            foreach (KeyValuePair<long, GameObject> hit in hits) raycastResults.Add(new RaycastResult { gameObject = hit.Value });
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            bool handled = false;
            foreach (Component component in target.GetComponents<Component>())
            {
                Behaviour behaviour = component as Behaviour;
                if (!(component is T) || (behaviour != null && !behaviour.isActiveAndEnabled)) continue;
                // An exception thrown by a handler reaches the caller here. Unity's ExecuteEvents
                // catches it and logs it instead.
                functor((T)(object)component, eventData);
                handled = true;
            }
            return handled;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string value = string.Empty;

        /// <summary>Like Unity, null is kept as an empty string.</summary>
        public string text
        {
            get { return value; }
            set { this.value = value ?? string.Empty; }
        }

        public Font font;
        public int fontSize = 14;
        public float lineSpacing = 1;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1;

        /// <summary>Sizes the rectangle to the sprite's pixels (placeholders are 100 x 100).</summary>
        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = sprite.worldSize * 100;
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition
        {
            None,
            ColorTint,
            SpriteSwap,
            Animation
        }

        public bool interactable = true;
        public Transition transition = Transition.ColorTint;
        public Graphic targetGraphic;

        public Image image
        {
            get
            {
                Image target = targetGraphic as Image;
                // This falls back to the object's own Image. Unity's image returns only
                // targetGraphic as an Image, or null.
                return target != null ? target : GetComponent<Image>();
            }
            set { targetGraphic = value; }
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // A click with any pointer button counts here. Unity's Button ignores clicks that are
            // not the left button.
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }
}
