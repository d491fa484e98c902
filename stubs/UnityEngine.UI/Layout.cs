// Stand-in for Unity UI's ScrollRect and layout groups: they only hold their values; nothing is laid
// out or scrolled.

namespace UnityEngine.UI
{
    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition { get; set; }
    }

    public class VerticalLayoutGroup : Behaviour
    {
        public float spacing { get; set; }
    }

    public class HorizontalLayoutGroup : Behaviour
    {
    }
}
