/*
 * Colors a ParticleSystem by rebuilding its color-over-lifetime gradient. Every color key keeps
 * its time but takes the painted color, and every alpha key is copied unchanged, so any fade in or
 * out is kept while the color becomes constant. Initialize needs a ParticleSystem on the same
 * object; otherwise Paint does nothing. InitialColor is read from the main module's start color,
 * not from the gradient.
 */
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours.Particles
{
    public class ParticleOverLifetimeColor : MonoBehaviour, IColorable, IInitializable
    {
        private ParticleSystem _particleSystem;
        private ParticleSystem.MainModule _particleSettings;
        
        public Color InitialColor { get; private set; }
        public Color CurrentColor { get; private set; }

        public void Paint(Color color) {
            if (!IsInitialized) {
                return;
            }

            ParticleSystem.ColorOverLifetimeModule particleColorOverLifetime = _particleSystem.colorOverLifetime;
            ParticleSystem.MinMaxGradient settings = particleColorOverLifetime.color;

            Gradient gradient = new Gradient();

            GradientColorKey[] colorKey = new GradientColorKey[settings.gradient.colorKeys.Length];
            GradientAlphaKey[] alphaKey = new GradientAlphaKey[settings.gradient.alphaKeys.Length];
            
            for (int i = 0; i < settings.gradient.colorKeys.Length; i++) {
                // Only the key times survive. Keys of red at 0 and blue at 1, painted green,
                // become green at 0 and green at 1.
                colorKey[i] = new GradientColorKey(color, settings.gradient.colorKeys[i].time);
            }
            
            for (int i = 0; i < settings.gradient.alphaKeys.Length; i++) {
                // Alpha values and times are copied as they are, so transparency over lifetime
                // does not change.
                alphaKey[i] = new GradientAlphaKey(settings.gradient.alphaKeys[i].alpha, settings.gradient.alphaKeys[i].time);
            }
            
            gradient.SetKeys(colorKey, alphaKey);

            // The module is a struct that refers to the system, so this assignment applies the new
            // gradient to the live particle system.
            particleColorOverLifetime.color = gradient;

            CurrentColor = color;
        }

        #region Implementation of IInitializable

        public bool IsInitialized { get; private set; }

        public void Initialize() {
            if (IsInitialized) {
                return;
            }
            
            _particleSystem = GetComponent<ParticleSystem>();
            if (_particleSystem == null) {
                return;
            }

            _particleSettings = _particleSystem.main;
            
            InitialColor = _particleSettings.startColor.color;
            CurrentColor = InitialColor;
            
            IsInitialized = true;
        }

        #endregion
    }
}
