// Stand-in for the engine's UI event system types that scripts implement: no event system runs,
// so nothing sends these by itself; a test calls the handlers as the event system would.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
