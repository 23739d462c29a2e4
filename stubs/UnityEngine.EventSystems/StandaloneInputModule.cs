// Stand-in for UnityEngine.EventSystems.StandaloneInputModule (Unity UI, not rebuilt): keeps its settings; pointer
// and key events are not generated (the host calls the UI components directly).
namespace UnityEngine.EventSystems
{
    public class StandaloneInputModule : BaseInputModule
    {
        private string _horizontalAxis = "Horizontal";
        private string _verticalAxis = "Vertical";
        private string _submitButton = "Submit";
        private string _cancelButton = "Cancel";
        private bool _forceModuleActive;

        public string horizontalAxis
        {
            get => _horizontalAxis;
            set => _horizontalAxis = value;
        }

        public string verticalAxis
        {
            get => _verticalAxis;
            set => _verticalAxis = value;
        }

        public string submitButton
        {
            get => _submitButton;
            set => _submitButton = value;
        }

        public string cancelButton
        {
            get => _cancelButton;
            set => _cancelButton = value;
        }

        public bool forceModuleActive
        {
            get => _forceModuleActive;
            set => _forceModuleActive = value;
        }

        public override void Process()
        {
        }
    }
}
