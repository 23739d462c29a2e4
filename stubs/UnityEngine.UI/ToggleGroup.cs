// Stand-in for UnityEngine.UI.ToggleGroup (Unity UI, not rebuilt): keeps at most one of its active toggles on, and
// one on at the start.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// There is no allowSwitchOff here, so the group always acts as Unity's does with it set to
    /// false: EnsureValidState keeps one toggle on whenever it has any.
    /// </summary>
    public class ToggleGroup : UIBehaviour
    {
        [System.NonSerialized] private readonly List<Toggle> _toggles = new List<Toggle>();

        public void RegisterToggle(Toggle toggle)
        {
            if (!_toggles.Contains(toggle))
                _toggles.Add(toggle);
        }

        public void UnregisterToggle(Toggle toggle) => _toggles.Remove(toggle);

        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in _toggles.ToArray())
            {
                if (!ReferenceEquals(other, toggle))
                    other.isOn = false;
            }
        }

        public bool AnyTogglesOn() => _toggles.Any(t => t.isOn);

        public IEnumerable<Toggle> ActiveToggles() => _toggles.Where(t => t.isOn).ToArray();

        public void EnsureValidState()
        {
            if (!AnyTogglesOn() && _toggles.Count != 0)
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
