// Stand-in for UnityEngine.Animation (Unity engine, not rebuilt): the legacy player; it has no clips, so it only
// remembers whether it was told to play.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        [System.NonSerialized] private bool _playing;

        public bool isPlaying => _playing && isActiveAndEnabled;

        public bool Play()
        {
            _playing = true;
            return true;
        }

        public bool Play(string animation) => Play();

        public void Stop() => _playing = false;

        public void Stop(string name) => Stop();

        public void Rewind()
        {
        }
    }
}
