// Stand-in for UnityEngine.UI.Text (Unity UI, not rebuilt): the legacy UI text; keeps its string.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        private string _text = "";
        private int _fontSize = 14;

        public virtual string text
        {
            get => _text;
            set => _text = value ?? "";
        }

        public int fontSize
        {
            get => _fontSize;
            set => _fontSize = value;
        }
    }
}
