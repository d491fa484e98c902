// Stand-in for Unity UI's controls (Selectable, ColorBlock, Button, Slider): they hold their values
// and raise their events; no input or drawing.

using UnityEngine.Events;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color disabledColor { get; set; }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = new Color(1f, 1f, 1f, 1f),
                    disabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5f)
                };
            }
        }
    }

    public class Selectable : Behaviour
    {
        private Image _image;
        private Graphic _targetGraphic;

        public bool interactable { get; set; } = true;

        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;

        public Image image
        {
            get { return _image != null ? _image : _targetGraphic as Image; }
            set { _image = value; }
        }

        public Graphic targetGraphic
        {
            get { return _targetGraphic != null ? _targetGraphic : _image; }
            set { _targetGraphic = value; }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float _value;

        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public virtual float value
        {
            get { return _value; }
            set
            {
                float newValue = value < minValue ? minValue : value > maxValue ? maxValue : value;
                if (newValue == _value)
                {
                    return;
                }
                _value = newValue;
                onValueChanged.Invoke(newValue);
            }
        }
    }
}
