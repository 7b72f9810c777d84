// Stand-in for Unity's UI package and UnityEvent (not Unity itself): the widgets keep their state
// and fire their events as Unity's do; the host's click, type and toggle commands act through them.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public enum TextAnchor
    {
        MiddleLeft,
        MiddleCenter,
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
        public TextAnchor alignment { get; set; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get; set; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class ToggleGroup : Behaviour
    {
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool on;
        /// <summary>
        /// Toggles of one group: turning one on turns the others off.
        /// </summary>
        public ToggleGroup group;

        public ToggleEvent onValueChanged { get; } = new ToggleEvent();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (value == on)
                {
                    return;
                }
                on = value;
                if (value && group != null)
                {
                    foreach (GameObject go in PlayerLoop.AllObjects())
                    {
                        Toggle other = go.GetComponent<Toggle>();
                        if (other != null && other != this && other.group == group)
                        {
                            other.isOn = false;
                        }
                    }
                }
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable
    {
        /// <summary>
        /// Setting text here raises no event, unlike Unity's InputField, which fires onValueChanged
        /// when its text is set.
        /// </summary>
        public string text { get; set; } = string.Empty;
    }

    public class Slider : Selectable
    {
        float current;
        /// <summary>
        /// Changing minValue or maxValue here leaves value as it was, even outside the new range,
        /// where Unity's Slider clamps value again to the new bounds.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;

        /// <summary>
        /// Always kept within minValue and maxValue.
        /// </summary>
        public float value
        {
            get { return current; }
            set { current = Mathf.Clamp(value, minValue, maxValue); }
        }
    }

    public class VerticalLayoutGroup : Behaviour
    {
        public float spacing { get; set; }
    }
}
