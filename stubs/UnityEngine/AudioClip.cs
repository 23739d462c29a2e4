// Stand-in for UnityEngine.AudioClip (Unity engine, not rebuilt): a sound asset with a length; nothing is heard.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float _length;

        private AudioClip()
        {
        }

        public float length => _length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, _length = frequency > 0 ? lengthSamples / (float)frequency : 0f };
        }
    }
}
