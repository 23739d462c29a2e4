// Stand-in for UnityEngine.Color (Unity engine, not rebuilt): RGBA colour values.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Equals here accepts channels that differ by less than 1e-5, where Unity's Color.Equals is
    /// exact and only its == operator is approximate; this struct has no ==.
    /// </summary>
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f, 1f);
        public static Color red => new Color(1f, 0f, 0f, 1f);
        public static Color green => new Color(0f, 1f, 0f, 1f);
        public static Color blue => new Color(0f, 0f, 1f, 1f);
        public static Color yellow => new Color(1f, 0.92156863f, 0.015686275f, 1f);
        public static Color cyan => new Color(0f, 1f, 1f, 1f);

        public bool Equals(Color other) => Math.Abs(r - other.r) < 1e-5f && Math.Abs(g - other.g) < 1e-5f && Math.Abs(b - other.b) < 1e-5f && Math.Abs(a - other.a) < 1e-5f;
        public override bool Equals(object other) => other is Color c && Equals(c);
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);
        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }
}
