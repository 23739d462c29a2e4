// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat (Anti-Cheat Toolkit, not rebuilt): a float whose bits
// are kept XORed with a key, converting to and from float; a default value is 0.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>, IFormattable
    {
        private const int DefaultKey = 230887;

        private int _key;
        private int _hidden;

        private ObscuredFloat(float value)
        {
            _key = DefaultKey;
            _hidden = BitConverter.SingleToInt32Bits(value) ^ _key;
        }

        private float Value => BitConverter.Int32BitsToSingle(_hidden ^ _key);

        public static implicit operator ObscuredFloat(float value) => new ObscuredFloat(value);

        public static implicit operator float(ObscuredFloat value) => value.Value;

        public static ObscuredFloat operator ++(ObscuredFloat input) => new ObscuredFloat(input.Value + 1f);

        public static ObscuredFloat operator --(ObscuredFloat input) => new ObscuredFloat(input.Value - 1f);

        public static bool operator ==(ObscuredFloat a, ObscuredFloat b) => a.Value == b.Value;

        public static bool operator !=(ObscuredFloat a, ObscuredFloat b) => a.Value != b.Value;

        public bool Equals(ObscuredFloat other) => Value.Equals(other.Value);

        public override bool Equals(object obj) => obj is ObscuredFloat other ? Equals(other) : obj is float f && Value.Equals(f);

        public override int GetHashCode() => Value.GetHashCode();

        public int CompareTo(ObscuredFloat other) => Value.CompareTo(other.Value);

        public override string ToString() => Value.ToString();

        public string ToString(string format) => Value.ToString(format);

        public string ToString(string format, IFormatProvider provider) => Value.ToString(format, provider);
    }
}
