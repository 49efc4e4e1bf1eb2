// Stand-in for the Unity engine's EventSystems pointer events: the event data and the handler interfaces
// that a script implements to receive pointer down, up and drag.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData() { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData() { }
    }
}
