// Stand-in for Unity UI's controls (Selectable, ColorBlock, Button, Slider): they hold their values
// and raise their events; no input or drawing.

using UnityEngine.Events;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color disabledColor { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;

        public ColorBlock colors { get; set; } = new ColorBlock
        {
            normalColor = new Color(1f, 1f, 1f, 1f),
            disabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5f)
        };

        public Graphic targetGraphic { get; set; }

        public Image image { get { return targetGraphic as Image; } }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();
    }

    public class Slider : Selectable
    {
        private float _value;

        public float maxValue { get; set; } = 1f;

        /// <summary>
        /// Clamps to 0..maxValue, because this stub has no minValue; unlike Unity, it raises no
        /// onValueChanged.
        /// </summary>
        public virtual float value
        {
            get { return _value; }
            set { _value = value < 0f ? 0f : value > maxValue ? maxValue : value; }
        }
    }
}
