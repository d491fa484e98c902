// Stand-in for TextMeshPro (TMP_Text, TextMeshPro, TextMeshProUGUI): a text only stores its string;
// nothing is drawn.

using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        public virtual string text { get; set; }
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
