// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredInt (Anti-Cheat Toolkit, not rebuilt): an int kept XORed
// with a key, converting to and from int; a default value is 0.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>, IFormattable
    {
        private const int DefaultKey = 444444;

        private int _key;
        private int _hidden;

        private ObscuredInt(int value)
        {
            _key = DefaultKey;
            _hidden = value ^ _key;
        }

        private int Value => _hidden ^ _key;

        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);

        public static implicit operator int(ObscuredInt value) => value.Value;

        public static ObscuredInt operator ++(ObscuredInt input) => new ObscuredInt(input.Value + 1);

        public static ObscuredInt operator --(ObscuredInt input) => new ObscuredInt(input.Value - 1);

        public static bool operator ==(ObscuredInt a, ObscuredInt b) => a.Value == b.Value;

        public static bool operator !=(ObscuredInt a, ObscuredInt b) => a.Value != b.Value;

        public bool Equals(ObscuredInt other) => Value == other.Value;

        public override bool Equals(object obj) => obj is ObscuredInt other ? Equals(other) : obj is int i && Value == i;

        public override int GetHashCode() => Value.GetHashCode();

        public int CompareTo(ObscuredInt other) => Value.CompareTo(other.Value);

        public override string ToString() => Value.ToString();

        public string ToString(string format) => Value.ToString(format);

        public string ToString(string format, IFormatProvider provider) => Value.ToString(format, provider);
    }
}
