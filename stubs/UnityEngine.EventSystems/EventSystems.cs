// Stand-in for UnityEngine.EventSystems' pointer events (the host engine is not rebuilt; the host or the
// tests call OnPointerClick themselves).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    // Unity's takes an EventSystem in its constructor; this one needs none.
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }
}
