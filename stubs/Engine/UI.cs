// Stand-in for the Unity engine's UI (UnityEngine.UI) and events (UnityEngine.Events): graphics that hold their colour,
// sprite and text, buttons whose onClick can be invoked, toggles, and UnityEvent/UnityAction. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase CloneEvent();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
        public void RemoveAllListeners() { m_Calls.Clear(); }
        public int GetListenerCount() { return m_Calls.Count; }
        public void Invoke() { foreach (UnityAction a in m_Calls.ToArray()) a(); }
        internal override UnityEventBase CloneEvent()
        {
            var e = (UnityEvent)MemberwiseClone();
            e.m_Calls = new List<UnityAction>(m_Calls);
            return e;
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }
        public void RemoveAllListeners() { m_Calls.Clear(); }
        public void Invoke(T0 arg) { foreach (UnityAction<T0> a in m_Calls.ToArray()) a(arg); }
        internal override UnityEventBase CloneEvent()
        {
            var e = (UnityEvent<T0>)MemberwiseClone();
            e.m_Calls = new List<UnityAction<T0>>(m_Calls);
            return e;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class UIBehaviour : MonoBehaviour { }

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;
        /// <summary>The alpha CrossFadeAlpha reached (applied at once; nothing is drawn).</summary>
        public float crossFadeAlpha = 1;
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { crossFadeAlpha = alpha; }
        /// <summary>
        /// Sets color at once and takes the target's alpha even when useAlpha is false; Unity
        /// tweens the CanvasRenderer colour over duration and leaves color as it was.
        /// </summary>
        public void CrossFadeColor(Color target, float duration, bool ignoreTimeScale, bool useAlpha) { color = target; }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public void SetNativeSize() { }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        /// <summary>
        /// Aliases sprite here, so setting it replaces sprite; in Unity overrideSprite is held
        /// apart and only masks sprite while it is non-null.
        /// </summary>
        public Sprite overrideSprite { get { return sprite; } set { sprite = value; } }
        public float fillAmount = 1;
        public Type type;
        public bool preserveAspect;
    }

    public class RawImage : MaskableGraphic { }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        public TextAnchor alignment;
    }

    public class Outline : UIBehaviour { public Color effectColor = Color.black; }
    public class Shadow : UIBehaviour { public Color effectColor = Color.black; }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        public bool IsInteractable() { return interactable && enabled; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// eventData is ignored, so any pointer button fires onClick; Unity's Button reacts only to
        /// the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) onClick.Invoke(); }
        bool IsActive() { return isActiveAndEnabled; }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        bool m_IsOn;
        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn == value) return; m_IsOn = value; if (graphic != null) graphic.gameObject.SetActive(value); onValueChanged.Invoke(value); }
        }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// value is a plain field that nothing clamps to minValue..maxValue, unlike Unity's Slider.
        /// </summary>
        public float value, minValue, maxValue = 1;
    }

    public class ScrollRect : UIBehaviour { }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight;
    }

    public class GraphicRaycaster : UIBehaviour { }
}
