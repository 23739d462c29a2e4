/*
 * Sets up a color swatch toggle: it colors the image, sets the toggle state and group, and wires
 * an optional change callback. Any missing reference is skipped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class ColorToggleWidget : MonoBehaviour
    {
        [SerializeField]
        private Image _colorImage;

        [SerializeField]
        private Toggle _toggle;

        public void Initialize(ToggleGroup group, Color color, bool isActive, Action<bool> callback)
        {
            if (_colorImage != null)
            {
                _colorImage.color = color;
            }

            if (_toggle != null)
            {
                // Old listeners are removed first, so re-initializing does not stack callbacks.
                // isOn is set before the new listener is added, so the starting state does not
                // fire it.
                _toggle.onValueChanged.RemoveAllListeners();
                _toggle.isOn = isActive;
                _toggle.group = group;

                if (callback != null)
                {
                    _toggle.onValueChanged.AddListener(value => { callback(value); });
                }
            }
        }
    }
}
