// Stand-in for HutongGames.PlayMaker.FsmStateAction (PlayMaker, not rebuilt): the base of a state's action; there is
// no FSM, so the caller runs OnEnter/OnUpdate/OnExit.
namespace HutongGames.PlayMaker
{
    public abstract class FsmStateAction
    {
        public bool Finished { get; set; }

        public virtual void Reset()
        {
        }

        public virtual void OnEnter()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnExit()
        {
        }

        protected void Finish()
        {
            Finished = true;
        }
    }
}
