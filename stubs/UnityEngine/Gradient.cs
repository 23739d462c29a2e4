// Stand-in for UnityEngine.Gradient (Unity engine, not rebuilt): colour and alpha keys, evaluated by linear blend.
// A new gradient is white and opaque from 0 to 1, as in Unity.
using System;

namespace UnityEngine
{
    [Serializable]
    public class Gradient
    {
        private GradientColorKey[] _colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        private GradientAlphaKey[] _alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys
        {
            get => (GradientColorKey[])_colorKeys.Clone();
            set => _colorKeys = Sorted(value, k => k.time);
        }

        public GradientAlphaKey[] alphaKeys
        {
            get => (GradientAlphaKey[])_alphaKeys.Clone();
            set => _alphaKeys = Sorted(value, k => k.time);
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            if (_colorKeys.Length > 0)
                c = Blend(_colorKeys, time, k => k.time, k => k.color, Color.Lerp);
            if (_alphaKeys.Length > 0)
                c.a = Blend(_alphaKeys, time, k => k.time, k => k.alpha, Mathf.Lerp);
            return c;
        }

        private static T[] Sorted<T>(T[] keys, Func<T, float> time)
        {
            var copy = keys == null ? new T[0] : (T[])keys.Clone();
            Array.Sort(copy, (a, b) => time(a).CompareTo(time(b)));
            return copy;
        }

        private static TValue Blend<TKey, TValue>(TKey[] keys, float t, Func<TKey, float> time, Func<TKey, TValue> value, Func<TValue, TValue, float, TValue> lerp)
        {
            if (t <= time(keys[0]))
                return value(keys[0]);
            for (int i = 1; i < keys.Length; i++)
            {
                if (t <= time(keys[i]))
                {
                    float span = time(keys[i]) - time(keys[i - 1]);
                    return lerp(value(keys[i - 1]), value(keys[i]), span > 0f ? (t - time(keys[i - 1])) / span : 1f);
                }
            }

            return value(keys[keys.Length - 1]);
        }
    }
}
