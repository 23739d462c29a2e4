// Stand-in for UnityEngine.Space (Unity engine, not rebuilt).
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
