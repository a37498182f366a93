// Stand-in for Unity's event system (UnityEngine.EventSystems): UIBehaviour, EventSystem, pointer event data and
// EventTrigger. The host calls the handlers (OnPointerClick, OnDrag...) itself; there is no raycasting.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        protected readonly EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position, delta, pressPosition;
        public int clickCount;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public override string ToString() { return "position: " + position + " delta: " + delta + " pressPosition: " + pressPosition + " clickCount: " + clickCount; }
    }

    // current 为最后启用的 EventSystem; ToString 随每次按下(位置, 时间)变化, 和 Unity 一样
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        [NonSerialized] PointerEventData lastPointer;
        [NonSerialized] float lastPressTime = -1;

        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) current = null; }
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
                Touched(new PointerEventData(this) { position = Input.mousePosition, pressPosition = Input.mousePosition });
        }

        internal static void Touched(PointerEventData data)
        {
            if (!current) return;
            current.lastPointer = data ?? new PointerEventData(current);
            current.lastPressTime = Time.realtimeSinceStartup;
        }

        public override string ToString()
        {
            return "Selected:" + currentSelectedGameObject + "\n\nPointer: " + (lastPointer == null ? "none" : lastPointer + " clickTime: " + lastPressTime);
        }
    }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

    // EventTrigger: 虚方法把事件交给 triggers 中对应的回调, 子类可重写
    public class EventTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var e in triggers.ToArray())
                if (e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
        }
        public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
        public virtual void OnPointerDown(PointerEventData eventData) { EventSystem.Touched(eventData); Execute(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
        public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }
        public virtual void OnDrag(PointerEventData eventData) { EventSystem.Touched(eventData); Execute(EventTriggerType.Drag, eventData); }
        public virtual void OnEndDrag(PointerEventData eventData) { Execute(EventTriggerType.EndDrag, eventData); }
    }
}
