// Stand-in for the Unity engine's event system (UnityEngine.EventSystems): pointer event data, the pointer and drag
// handler interfaces, EventSystem.current, and PointerHost, the helper the host calls to deliver a press, drags and a
// release to a target's enabled handlers (Unity's input module does this on a phone).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector3 worldPosition;
    }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public Vector2 position, pressPosition, delta;
        public GameObject pointerEnter, pointerPress, pointerDrag;
        public RaycastResult pointerCurrentRaycast, pointerPressRaycast;
        public InputButton button;
        public bool dragging;
        public int clickCount = 1;
        public int pointerId;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour
    {
        static EventSystem s_Current;
        public static EventSystem current
        {
            get { if (!s_Current) s_Current = FindObjectOfType<EventSystem>() ?? new GameObject("EventSystem").AddComponent<EventSystem>(); return s_Current; }
            set { s_Current = value; }
        }
        /// <summary>The object under the pointer while it is pressed (set by PointerHost).</summary>
        internal GameObject m_Over;
        public GameObject currentSelectedGameObject { get; private set; }
        public bool IsPointerOverGameObject() { return m_Over != null; }
        public bool IsPointerOverGameObject(int pointerId) { return m_Over != null; }
        public void SetSelectedGameObject(GameObject go) { currentSelectedGameObject = go; }
        internal void Over(GameObject go) { m_Over = go; if (go != null) currentSelectedGameObject = go; }
    }

    /// <summary>The host's pointer: delivers a press, drags and a release to the enabled handlers of a target (or of its parents).</summary>
    public static class PointerHost
    {
        static T Handler<T>(GameObject target) where T : class
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                T h = t.gameObject.GetComponents<T>().FirstOrDefault(c => !(c is Behaviour) || ((Behaviour)(object)c).isActiveAndEnabled);
                if (h != null) return h;
            }
            return null;
        }

        /// <summary>Press at from, drag in steps to to, release there (a frame passes between events). Target null means the play area: only the pointer moves.</summary>
        public static void Gesture(GameObject target, Vector2 from, Vector2 to, int steps = 5)
        {
            var data = new PointerEventData(EventSystem.current) { position = from, pressPosition = from, pointerEnter = target, pointerPress = target };
            data.pointerCurrentRaycast.gameObject = target;
            data.pointerPressRaycast.gameObject = target;
            Input.SetMousePosition(from);
            Input.SetMouseButton(true);
            if (target != null) EventSystem.current.Over(target);
            if (target != null) { var h = Handler<IPointerDownHandler>(target); if (h != null) h.OnPointerDown(data); }
            EngineLoop.Frame(EngineLoop.FrameTime);
            bool moved = (to - from).magnitude > 0.01f;
            IBeginDragHandler begin = target != null && moved ? Handler<IBeginDragHandler>(target) : null;
            if (begin != null) { data.dragging = true; data.pointerDrag = target; begin.OnBeginDrag(data); }
            for (int i = 1; moved && i <= steps; i++)
            {
                Vector2 p = from + (to - from) * ((float)i / steps);
                data.delta = p - data.position;
                data.position = p;
                Input.SetMousePosition(p);
                if (target != null) { var h = Handler<IDragHandler>(target); if (h != null) h.OnDrag(data); }
                EngineLoop.Frame(EngineLoop.FrameTime);
            }
            if (target != null && moved) { var h = Handler<IEndDragHandler>(target); if (h != null) h.OnEndDrag(data); }
            if (target != null) { var h = Handler<IPointerUpHandler>(target); if (h != null) h.OnPointerUp(data); }
            if (target != null && !moved) { var h = Handler<IPointerClickHandler>(target); if (h != null) h.OnPointerClick(data); }
            Input.SetMouseButton(false);
            EventSystem.current.Over(null);
            EngineLoop.Frame(EngineLoop.FrameTime);
        }
    }
}
