// Stand-in for TextMeshPro (TMP_Text, TextMeshPro, TextMeshProUGUI): a text only stores its string;
// nothing is drawn.

using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        private string _text;

        public virtual string text
        {
            get { return _text; }
            set { _text = value; }
        }
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
