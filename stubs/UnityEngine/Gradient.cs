// Stand-in for UnityEngine.Gradient (Unity engine, not rebuilt): colour and alpha keys, kept sorted by time (it is
// not evaluated). A new gradient is white and opaque from 0 to 1, as in Unity.
using System;

namespace UnityEngine
{
    [Serializable]
    public class Gradient
    {
        private GradientColorKey[] _colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        private GradientAlphaKey[] _alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys => (GradientColorKey[])_colorKeys.Clone();

        public GradientAlphaKey[] alphaKeys => (GradientAlphaKey[])_alphaKeys.Clone();

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            _colorKeys = Sorted(colorKeys, k => k.time);
            _alphaKeys = Sorted(alphaKeys, k => k.time);
        }

        private static T[] Sorted<T>(T[] keys, Func<T, float> time)
        {
            var copy = keys == null ? new T[0] : (T[])keys.Clone();
            Array.Sort(copy, (a, b) => time(a).CompareTo(time(b)));
            return copy;
        }
    }
}
