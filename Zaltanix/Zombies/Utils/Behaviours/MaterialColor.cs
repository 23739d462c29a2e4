/*
 * Paints a color into a named shader property of this object's Renderer, either on the shared
 * material or on this renderer's own material instance. Awake caches the renderer and records the
 * starting color, and Paint is ignored until Awake has run.
 */
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours
{
    public class MaterialColor : MonoBehaviour, IColorable
    {
        public enum EMaterialMode
        {
            Single,
            Shared
        }
        
        public EMaterialMode materialMode;
        public string colorPropertyName = "_Color";
        public Color InitialColor { get; private set; }
        public Color CurrentColor { get; private set; }

        private Renderer _renderer;
        private bool _initialized;

        public void Paint(Color color) {
            if (!_initialized) {
                return;
            }

            switch (materialMode)
            {
                case EMaterialMode.Shared:
                    _renderer.sharedMaterial.SetColor(colorPropertyName, color);
                    break;
                case EMaterialMode.Single:
                    // Reading Renderer.material gives this renderer its own material copy, so
                    // other users of the shared material are not affected.
                    _renderer.material.SetColor(colorPropertyName, color);
                    break;
            }

            CurrentColor = color;
        }

        private void Awake() {
            _initialized = false;
            
            _renderer = GetComponent<Renderer>();
            // The initial color is read from the material's main color, whatever colorPropertyName
            // names.
            InitialColor = _renderer.sharedMaterial.color;
            CurrentColor = InitialColor;

            _initialized = true;
        }
    }
}
