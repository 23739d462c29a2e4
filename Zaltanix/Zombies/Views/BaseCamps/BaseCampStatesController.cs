/*
 * Keeps the current base camp state id, starting at "Management", and the one it replaced.
 * PreviousStateId is null until the first ChangeState, and changing to the same id still copies it
 * into PreviousStateId.
 */
namespace Zaltanix.Zombies.Views.BaseCamps
{
    public class BaseCampStatesController
    {
        public string CurrentStateId { get; private set; } = "Management";
        public string PreviousStateId { get; private set; }

        public void ChangeState(string stateId)
        {
            PreviousStateId = CurrentStateId;
            CurrentStateId = stateId;
        }
    }
}
