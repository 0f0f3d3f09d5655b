// Stand-in for UnityEngine.UI: the widgets hold their values; a toggle or dropdown raises
// onValueChanged when its value changes, and a button's onClick is invoked by the start's click.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    /// <summary>A widget whose value raises onValueChanged when it changes.</summary>
    public class ValueWidget<T> : Behaviour
    {
        private T _value;
        public UnityEvent<T> onValueChanged = new UnityEvent<T>();

        protected T Value
        {
            get => _value;
            set
            {
                if (!Equals(_value, value))
                {
                    _value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Dropdown : ValueWidget<int>
    {
        public class OptionData
        {
            public string text;
        }

        public List<OptionData> options = new List<OptionData>();
        public int value { get => Value; set => Value = value; }
    }

    public class Toggle : ValueWidget<bool>
    {
        public bool isOn { get => Value; set => Value = value; }
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition;
    }
}
