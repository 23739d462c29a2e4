// Stand-in for UnityEngine.TextAsset (Unity engine, not rebuilt): a text file asset.
using System.Text;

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

        public byte[] bytes => Encoding.UTF8.GetBytes(_text);

        public override string ToString() => _text;
    }
}
