// Stand-in for UnityEngine.UI.Text (Unity UI, not rebuilt): the legacy UI text; nothing is drawn, the text is kept.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }
}
