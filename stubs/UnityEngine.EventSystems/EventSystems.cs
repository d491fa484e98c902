// Stand-in for UnityEngine.EventSystems' pointer events (the host engine is not rebuilt; the host or the
// tests call OnPointerClick themselves).
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Declares no method here; Unity's requires OnPointerClick(PointerEventData).
    /// </summary>
    public interface IPointerClickHandler
    {
    }

    // Unity's takes an EventSystem in its constructor; this one needs none.
    public class PointerEventData
    {
    }
}
