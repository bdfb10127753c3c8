// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): the
// widgets hold their state; the console host clicks buttons and sets sliders and dropdowns.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (var call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        /// <summary>
        /// Unity's Image clamps fillAmount to 0..1 when it is set; this stub stores any value as
        /// given.
        /// </summary>
        public float fillAmount { get; set; } = 1f;
    }

    public class Button : UIBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Slider : UIBehaviour
    {
        float current;

        /// <summary>
        /// Unity's Slider clamps its value again when minValue or maxValue changes; here, changing
        /// a bound leaves the current value as it was.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;

        /// <summary>Clamped to minValue..maxValue when set.</summary>
        public float value
        {
            get => current;
            set => current = Mathf.Clamp(value, minValue, maxValue);
        }
    }

    public class Dropdown : UIBehaviour
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        int current;

        public List<OptionData> options { get; } = new List<OptionData>();
        public UnityEvent<int> onValueChanged { get; } = new UnityEvent<int>();

        /// <summary>Clamped to the options; onValueChanged is raised when it changes.</summary>
        public int value
        {
            get => current;
            set
            {
                int index = Mathf.Clamp(value, 0, options.Count - 1);
                if (index == current) return;
                current = index;
                onValueChanged.Invoke(index);
            }
        }
    }
}
