// Stand-in for UnityEngine.Animator (Unity engine, not rebuilt): keeps its parameters and speed so callers can read
// them back; there is no state machine, so a trigger stays set until Rebind.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [System.NonSerialized] private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value) => _parameters[name] = value;

        public bool GetBool(string name) => _parameters.TryGetValue(name, out object value) && (bool)value;

        public void SetFloat(string name, float value) => _parameters[name] = value;

        public float GetFloat(string name) => _parameters.TryGetValue(name, out object value) ? (float)value : 0f;

        public void SetTrigger(string name) => _parameters[name] = true;

        public void Rebind() => _parameters.Clear();
    }
}
