// Stand-in for UnityEngine.UI and UnityEngine.EventSystems / UnityEngine.Events: the UI
// components hold what the scripts set; pointer and drag events come from StandIn.Engine.

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour { }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData
    {
        /// <summary>
        /// The event system argument is dropped here. Unity's constructor keeps it on the event
        /// data.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position;
        public GameObject pointerDrag;
        public RaycastResult pointerPressRaycast;
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Start() { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Declared by the scripts (ScrollRectExEvent); raised by Slider.</summary>
    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;
        public void AddListener(UnityAction<T0> call) { calls += call; }
        public void Invoke(T0 arg0) { if (calls != null) calls(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Slider : UIBehaviour
    {
        public class SliderEvent : UnityEngine.Events.UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();

        float current;
        /// <summary>Kept within 0..1, the slider's range; a change raises onValueChanged.</summary>
        public float value
        {
            get { return current; }
            set
            {
                // Always clamped to 0..1 here. Unity clamps to minValue..maxValue, which default
                // to 0 and 1, and rounds when wholeNumbers is set.
                float next = Mathf.Clamp(value, 0f, 1f);
                if (next == current) return;
                current = next;
                onValueChanged.Invoke(current);
            }
        }
    }

    public struct ColorBlock
    {
        public Color highlightedColor;
    }

    public class Button : UIBehaviour
    {
        public ColorBlock colors = new ColorBlock { highlightedColor = Color.white };
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// The bodies are empty here. Unity's ScrollRect moves its content on these drag calls.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}
