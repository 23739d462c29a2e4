// Stand-in for UnityEngine.Keyframe (Unity engine, not rebuilt).
namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }
}
