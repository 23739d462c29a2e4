// Stand-in for UnityEngine.TextAsset (Unity engine, not rebuilt): a text file asset.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        private string _text;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            _text = text ?? "";
            name = "";
        }

        public string text => _text;

        public override string ToString() => _text;
    }
}
