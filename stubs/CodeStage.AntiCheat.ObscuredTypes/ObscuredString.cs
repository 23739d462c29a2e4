// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredString (Anti-Cheat Toolkit, not rebuilt): a string kept
// XORed with a key, converting to and from string (null stays null); compared by its text.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        private const string DefaultKey = "4441";

        private char[] _hidden;

        private ObscuredString(string value)
        {
            _hidden = Xor(value.ToCharArray());
        }

        public int Length => _hidden.Length;

        private string Value => new string(Xor((char[])_hidden.Clone()));

        private static char[] Xor(char[] chars)
        {
            for (int i = 0; i < chars.Length; i++)
                chars[i] = (char)(chars[i] ^ DefaultKey[i % DefaultKey.Length]);
            return chars;
        }

        public static implicit operator ObscuredString(string value) => value == null ? null : new ObscuredString(value);

        public static implicit operator string(ObscuredString value) => value?.Value;

        public static bool operator ==(ObscuredString a, ObscuredString b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (a is null || b is null)
                return false;
            return a.Value == b.Value;
        }

        public static bool operator !=(ObscuredString a, ObscuredString b) => !(a == b);

        public bool Equals(ObscuredString other) => !(other is null) && Value == other.Value;

        public override bool Equals(object obj) => obj is ObscuredString other ? Equals(other) : obj is string s && Value == s;

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value;
    }
}
