// Stand-in for part of the Unity engine: the UI components, the pointer and drag events, and
// TextMesh Pro's text.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        [SerializeField] private float m_FillAmount = 1;

        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public bool interactable = true;

        // For the host: what the scene binds to a click.
        public Action onClick;
    }

    public class Slider : Component
    {
        [SerializeField] private float m_Value;
        public float minValue, maxValue = 1;

        // For the host: what the scene binds to a change.
        public Action<float> onValueChanged;

        public float value
        {
            get => m_Value;
            set
            {
                float v = Math.Max(minValue, Math.Min(maxValue, value));
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged?.Invoke(v);
            }
        }
    }

    // Moves its content by each drag it receives.
    public class ScrollRect : Component, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public void OnBeginDrag(PointerEventData eventData) { }
        public void OnDrag(PointerEventData eventData) => content.position += eventData.delta;
        public void OnEndDrag(PointerEventData eventData) { }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position, delta;
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T>(T handler, PointerEventData eventData);

        public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, d) => h.OnBeginDrag(d);
        public static readonly EventFunction<IDragHandler> dragHandler = (h, d) => h.OnDrag(d);
        public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, d) => h.OnEndDrag(d);

        // Calls the function on each component of the target that handles the event; true when one did.
        public static bool Execute<T>(GameObject target, PointerEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = target.components.OfType<T>().ToList();
            foreach (T handler in handlers)
            {
                try { functor(handler, eventData); }
                catch (Exception e) { Engine.Report(handler.GetType().Name, e); }
            }
            return handlers.Count > 0;
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text = "";
    }
}
