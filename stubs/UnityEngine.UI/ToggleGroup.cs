// Stand-in for UnityEngine.UI.ToggleGroup (Unity UI, not rebuilt): keeps at most one of its active toggles on, and
// (unless allowSwitchOff) one on at the start.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ToggleGroup : UIBehaviour
    {
        private bool _allowSwitchOff;
        [System.NonSerialized] private readonly List<Toggle> _toggles = new List<Toggle>();

        public bool allowSwitchOff
        {
            get => _allowSwitchOff;
            set => _allowSwitchOff = value;
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (!_toggles.Contains(toggle))
                _toggles.Add(toggle);
        }

        public void UnregisterToggle(Toggle toggle) => _toggles.Remove(toggle);

        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (Toggle other in _toggles.ToArray())
            {
                if (ReferenceEquals(other, toggle))
                    continue;
                if (sendCallback)
                    other.isOn = false;
                else
                    other.SetIsOnWithoutNotify(false);
            }
        }

        public bool AnyTogglesOn() => _toggles.Any(t => t.isOn);

        public IEnumerable<Toggle> ActiveToggles() => _toggles.Where(t => t.isOn).ToArray();

        public Toggle GetFirstActiveToggle() => _toggles.FirstOrDefault(t => t.isOn);

        public void SetAllTogglesOff(bool sendCallback = true)
        {
            bool oldAllowSwitchOff = _allowSwitchOff;
            _allowSwitchOff = true;
            foreach (Toggle toggle in _toggles.ToArray())
            {
                if (sendCallback)
                    toggle.isOn = false;
                else
                    toggle.SetIsOnWithoutNotify(false);
            }

            _allowSwitchOff = oldAllowSwitchOff;
        }

        public void EnsureValidState()
        {
            if (!_allowSwitchOff && !AnyTogglesOn() && _toggles.Count != 0)
            {
                _toggles[0].isOn = true;
                NotifyToggleOn(_toggles[0]);
            }

            Toggle[] on = ActiveToggles().ToArray();
            for (int i = 1; i < on.Length; i++)
                on[i].isOn = false;
        }

        protected override void Start()
        {
            EnsureValidState();
            base.Start();
        }
    }
}
