// Stand-in for TMPro.TMP_Text (TextMesh Pro, not rebuilt): the base of TextMesh Pro texts; keeps its string.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        private string _text = "";

        public virtual string text
        {
            get => _text;
            set => _text = value ?? "";
        }
    }
}
