/*
 * Colors a ParticleSystem by replacing the main module's start color with one constant color.
 * Initialize caches the system's main module and records its start color as InitialColor. Without
 * a ParticleSystem on the same object it stays uninitialized, and Paint does nothing.
 */
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours.Particles
{
    public class ParticleMainColor : MonoBehaviour, IColorable, IInitializable
    {
        private ParticleSystem _particleSystem;
        private ParticleSystem.MainModule _particleSettings;
        public Color InitialColor { get; private set; }
        public Color CurrentColor { get; private set; }

        public void Paint(Color color) {
            if (!IsInitialized) {
                return;
            }

            // MainModule is a struct that refers to the system, so setting startColor through the
            // cached copy changes the live system.
            _particleSettings.startColor = new ParticleSystem.MinMaxGradient(color);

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
