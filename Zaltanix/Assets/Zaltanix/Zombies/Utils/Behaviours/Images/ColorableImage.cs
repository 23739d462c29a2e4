/*
 * Tints the Image on the same object through the IColorable contract. Initialize caches the Image
 * and its starting color, and only the first call does anything. Paint does nothing until
 * Initialize has run. When forceAlpha is set, the alpha field replaces the alpha of every painted
 * color before it reaches the Image, so CurrentColor records that adjusted color.
 */
using Zaltanix.Zombies.Utils.Behaviours;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Assets.Zaltanix.Zombies.Utils.Behaviours.Images
{
    [RequireComponent(typeof(Image))]
    public class ColorableImage : MonoBehaviour, IColorable, IInitializable
    {
        public Color InitialColor { get; private set; }
        public Color CurrentColor { get; private set; }
        
        public bool forceAlpha = false;
        public float alpha;

        private Image _icon;

        public void Paint(Color color) {
            if (!IsInitialized) {
                return;
            }

            if (forceAlpha) {
                color.a = alpha;
            }
            
            _icon.color = color;
            CurrentColor = color;
        }

        #region Implementation of IInitializable

        public bool IsInitialized { get; private set; }
        
        public void Initialize() {
            if (IsInitialized) {
                return;
            }

            _icon = GetComponent<Image>();

            InitialColor = _icon.color;

            IsInitialized = true;
        }

        #endregion
    }
}
