// Stand-in for HutongGames.PlayMaker.FsmStateAction (PlayMaker, not rebuilt): the base of a state's action; there is
// no FSM, so the caller runs OnEnter.
namespace HutongGames.PlayMaker
{
    public abstract class FsmStateAction
    {
        public virtual void OnEnter()
        {
        }
    }
}
