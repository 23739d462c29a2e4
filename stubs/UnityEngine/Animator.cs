// Stand-in for UnityEngine.Animator (Unity engine, not rebuilt): keeps its parameters so callers can read them back;
// there is no state machine, so a trigger stays set until ResetTrigger or Rebind (GetBool reads it, as in Unity).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private float _speed = 1f;
        [System.NonSerialized] private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        [System.NonSerialized] private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        [System.NonSerialized] private readonly Dictionary<string, int> _ints = new Dictionary<string, int>();

        public float speed
        {
            get => _speed;
            set => _speed = value;
        }

        public void SetBool(string name, bool value) => _bools[name] = value;

        public bool GetBool(string name) => _bools.TryGetValue(name, out bool value) && value;

        public void SetFloat(string name, float value) => _floats[name] = value;

        public float GetFloat(string name) => _floats.TryGetValue(name, out float value) ? value : 0f;

        public void SetInteger(string name, int value) => _ints[name] = value;

        public int GetInteger(string name) => _ints.TryGetValue(name, out int value) ? value : 0;

        public void SetTrigger(string name) => _bools[name] = true;

        public void ResetTrigger(string name) => _bools[name] = false;

        public void Rebind()
        {
            _bools.Clear();
            _floats.Clear();
            _ints.Clear();
        }
    }
}
