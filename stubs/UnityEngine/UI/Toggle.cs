// Stand-in for Unity's UnityEngine.UI.Toggle: an on/off control; changing isOn fires onValueChanged, and in a group turning one on turns the others off.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();

        bool on;
        ToggleGroup toggleGroup;

        public bool isOn
        {
            get => on;
            set
            {
                if (value == on) return;
                // A group that may not be left empty keeps its last toggle on.
                if (!value && toggleGroup != null && !toggleGroup.allowSwitchOff && !toggleGroup.AnyOtherOn(this)) return;
                on = value;
                if (on && toggleGroup != null) toggleGroup.TurnOthersOff(this);
                onValueChanged.Invoke(on);
            }
        }

        public ToggleGroup group
        {
            get => toggleGroup;
            set
            {
                if (toggleGroup == value) return;
                toggleGroup?.toggles.Remove(this);
                toggleGroup = value;
                if (value == null) return;
                value.toggles.Add(this);
                if (on) value.TurnOthersOff(this);
            }
        }
    }
}
