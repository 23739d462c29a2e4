// Stand-in for UnityEngine.Canvas (Unity engine, not rebuilt): a switchable UI root; nothing is drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}
