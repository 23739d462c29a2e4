// Stand-in for the UnityEngine.UI.Extensions namespace (Unity UI Extensions package, not rebuilt): the game only
// imports it.
namespace UnityEngine.UI.Extensions
{
}
