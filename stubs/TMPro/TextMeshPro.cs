// Stand-in for TMPro.TextMeshPro (TextMesh Pro, not rebuilt): a world-space text; nothing is drawn.
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
