// Stand-in for UnityEngine.Animation (Unity engine, not rebuilt): the legacy player; it has no clips, so nothing
// plays.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public bool Play() => true;

        public void Stop()
        {
        }

        public void Rewind()
        {
        }
    }
}
