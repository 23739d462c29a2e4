// Stand-in for UnityEngine.AnimationCurve (Unity engine, not rebuilt): a curve through keys, evaluated piecewise
// linearly between them and clamped at the ends.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys ?? new Keyframe[0];
            Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
        }

        public int length => keys.Length;

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value) => Linear(timeStart, value, timeEnd, value);

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) => Linear(timeStart, valueStart, timeEnd, valueEnd);

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
                return 0f;
            if (time <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1];
                    Keyframe b = keys[i];
                    return b.time == a.time ? b.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }

            return keys[keys.Length - 1].value;
        }

        public int AddKey(float time, float value)
        {
            var list = new System.Collections.Generic.List<Keyframe>(keys) { new Keyframe(time, value) };
            list.Sort((a, b) => a.time.CompareTo(b.time));
            keys = list.ToArray();
            return list.FindIndex(k => k.time == time);
        }
    }
}
