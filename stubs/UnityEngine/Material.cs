// Stand-in for UnityEngine.Material (Unity engine, not rebuilt): keeps its colour and float properties, so a change
// is visible to every renderer that shares the material; a copy (Instantiate, Renderer.material) has its own values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private const string MainColor = "_Color";

        private Dictionary<string, Color> _colors = new Dictionary<string, Color> { [MainColor] = Color.white };
        private Dictionary<string, float> _floats = new Dictionary<string, float>();

        internal Material()
        {
            name = "Material";
        }

        /// <summary>
        /// Unlike Unity, where color can also be set, this stub only reads it; use
        /// SetColor("_Color", ...) instead.
        /// </summary>
        public Color color => GetColor(MainColor);

        public void SetColor(string name, Color value) => _colors[name] = value;

        public Color GetColor(string name) => _colors.TryGetValue(name, out Color value) ? value : default;

        public void SetFloat(string name, float value) => _floats[name] = value;

        public float GetFloat(string name) => _floats.TryGetValue(name, out float value) ? value : 0f;

        internal override Object CloneAsset()
        {
            var copy = (Material)base.CloneAsset();
            copy._colors = new Dictionary<string, Color>(_colors);
            copy._floats = new Dictionary<string, float>(_floats);
            return copy;
        }
    }
}
