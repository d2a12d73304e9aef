// Stand-in for Unity's UI (UnityEngine.UI) and TextMeshPro (TMPro): the controls and texts the game's
// scripts use, with their events. It is not Unity.
using System;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public Action onClick;
    }

    /// <summary>onValueChanged fires whenever the value changes, also when code sets it.</summary>
    public class Toggle : Selectable
    {
        bool on = true;
        public Action<bool> onValueChanged;
        public bool isOn
        {
            get => on;
            set { if (on == value) return; on = value; onValueChanged?.Invoke(value); }
        }
    }

    public class Slider : Selectable
    {
        float current;
        public float minValue, maxValue = 1;
        public Action<float> onValueChanged;
        public float value
        {
            get => current;
            set
            {
                value = Math.Clamp(value, minValue, maxValue);
                if (current == value) return;
                current = value;
                onValueChanged?.Invoke(value);
            }
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text;
    }
}
