// Stand-in for UnityEngine.Behaviour (Unity engine, not rebuilt): a component that can be switched off.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                if (this is MonoBehaviour behaviour && go != null && go.activeInHierarchy && behaviour.awoken)
                    behaviour.Invoke(value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => _enabled && go != null && go.activeInHierarchy;
    }
}
