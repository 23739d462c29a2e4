// Stand-in for UnityEngine.ParticleSystem (Unity engine, not rebuilt): no particles, but its settings and playing
// state are real. Modules are handles onto the system (a change through a copied module reaches the system); a
// non-looping system stops playing by itself once main.duration has passed on the frame clock.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component, IEngineTicked
    {
        private float _duration = 1f;
        private bool _loop;
        private MinMaxGradient _startColor = new MinMaxGradient(Color.white);
        private MinMaxGradient _colorOverLifetime = new MinMaxGradient(new Gradient());
        [System.NonSerialized] private bool _playing;
        [System.NonSerialized] private float _time;

        public MainModule main => new MainModule(this);

        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        public bool isPlaying => _playing && gameObject != null && gameObject.activeInHierarchy;

        public void Play() => Play(true);

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                if (system.gameObject == null || !system.gameObject.activeInHierarchy)
                    continue;
                if (!system.isPlaying)
                {
                    system._playing = true;
                    system._time = 0f;
                }
            }
        }

        public void Stop() => Stop(true);

        public void Stop(bool withChildren) => Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);

        /// <summary>
        /// stopBehavior is ignored, so StopEmitting and StopEmittingAndClear both end playing at
        /// once, since there are no particles; in Unity, StopEmitting lets live particles finish.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system._playing = false;
                system._time = 0f;
            }
        }

        private IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            if (!withChildren || gameObject == null)
                return new[] { this };
            return gameObject.GetComponentsInChildren<ParticleSystem>(true);
        }

        void IEngineTicked.EngineTick(float deltaTime)
        {
            if (!_playing)
                return;
            _time += deltaTime;
            if (!_loop && _time >= _duration)
            {
                _playing = false;
                _time = _duration;
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public float duration => _system._duration;

            /// <summary>
            /// This setting is write-only here; Unity's main.loop can also be read.
            /// </summary>
            public bool loop
            {
                set => _system._loop = value;
            }

            public MinMaxGradient startColor
            {
                get => _system._startColor;
                set => _system._startColor = value;
            }
        }

        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem _system;

            internal ColorOverLifetimeModule(ParticleSystem system)
            {
                _system = system;
            }

            public MinMaxGradient color
            {
                get => _system._colorOverLifetime;
                set => _system._colorOverLifetime = value;
            }
        }

        [System.Serializable]
        public struct MinMaxGradient
        {
            private Color _color;
            private Gradient _gradient;

            public MinMaxGradient(Color color)
            {
                _color = color;
                _gradient = null;
            }

            public MinMaxGradient(Gradient gradient)
            {
                _color = default;
                _gradient = gradient;
            }

            public Color color => _color;

            public Gradient gradient => _gradient;

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);

            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }
    }
}
