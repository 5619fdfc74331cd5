// Stand-in for Unity's UnityEngine.UI.ToggleGroup: the toggles of which at most one is on.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        internal bool AnyOtherOn(Toggle t)
        {
            toggles.RemoveAll(o => o == null);
            return toggles.Exists(o => !ReferenceEquals(o, t) && o.isOn);
        }

        internal void TurnOthersOff(Toggle t)
        {
            toggles.RemoveAll(o => o == null);
            foreach (Toggle o in toggles.ToArray())
                if (!ReferenceEquals(o, t) && o.isOn) o.isOn = false;
        }
    }
}
