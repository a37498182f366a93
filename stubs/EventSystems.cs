// Stand-in for Unity's event system (UnityEngine.EventSystems): UIBehaviour, EventSystem, pointer event data and
// EventTrigger. The host calls the handlers (OnPointerClick, OnDrag...) itself; there is no raycasting.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
        // 和 Unity 一样的空虚方法: 子类(如 MyText)重写时调用 base
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 delta;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class EventSystem : UIBehaviour
    {
        /// <summary>
        /// Stays null until something assigns it; in Unity, an enabled EventSystem sets it.
        /// </summary>
        public static EventSystem current { get; set; }
    }

    // EventTrigger: 虚方法, 子类可重写
    public class EventTrigger : MonoBehaviour
    {
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}
