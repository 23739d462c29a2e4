// Stand-in for the UnityEngine.Rendering namespace (Unity engine, not rebuilt): the game only imports it.
namespace UnityEngine.Rendering
{
}
