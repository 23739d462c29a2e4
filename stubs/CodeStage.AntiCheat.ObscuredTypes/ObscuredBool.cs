// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredBool (Anti-Cheat Toolkit, not rebuilt): a bool kept XORed
// with a key, converting to and from bool; a default value is false.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        private const byte DefaultKey = 215;

        private byte _key;
        private int _hidden;

        private ObscuredBool(bool value)
        {
            _key = DefaultKey;
            _hidden = (value ? 1 : 0) ^ _key;
        }

        private bool Value => (_hidden ^ _key) != 0;

        public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);

        public static implicit operator bool(ObscuredBool value) => value.Value;

        public bool Equals(ObscuredBool other) => Value == other.Value;

        public override bool Equals(object obj) => obj is ObscuredBool other ? Equals(other) : obj is bool b && Value == b;

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value.ToString();
    }
}
