// Stand-in for TMPro.TMP_Text (TextMesh Pro, not rebuilt): the base of TextMesh Pro texts; keeps its string and size.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        private string _text = "";
        private float _fontSize = 36f;

        public virtual string text
        {
            get => _text;
            set => _text = value ?? "";
        }

        public float fontSize
        {
            get => _fontSize;
            set => _fontSize = value;
        }

        public void SetText(string sourceText) => text = sourceText;
    }
}
