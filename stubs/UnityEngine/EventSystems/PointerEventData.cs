// Stand-in for Unity's UnityEngine.EventSystems event data (AbstractEventData, BaseEventData, PointerEventData).
namespace UnityEngine.EventSystems
{
    public abstract class AbstractEventData { }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem) { currentEventSystem = eventSystem; }

        public EventSystem currentEventSystem { get; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
    }
}
