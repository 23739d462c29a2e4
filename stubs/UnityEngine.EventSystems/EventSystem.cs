// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI, not rebuilt): `current` is the last enabled event
// system; nothing is ever selected here, so alreadySelecting stays false. No pointer input is processed.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> Systems = new List<EventSystem>();

        public static EventSystem current => Systems.Count > 0 ? Systems[Systems.Count - 1] : null;

        public bool alreadySelecting => false;

        protected override void OnEnable()
        {
            Systems.Remove(this);
            Systems.Add(this);
        }

        protected override void OnDisable()
        {
            Systems.Remove(this);
        }

        internal static void ResetAll() => Systems.Clear();
    }
}
