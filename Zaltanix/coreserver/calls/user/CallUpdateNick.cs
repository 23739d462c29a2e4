/*
 * Nick change request; the local nick changes only after the server accepts it.
 */
using zaltanix.corebase.user;
using Zenject;

namespace zaltanix.coreserver.calls.user
{
    public class CallUpdateNick : CallBase
    {
        [ Inject ] private UserController _userController;

        public string nick;

        protected override void OnAccepted()
        {
            _userController.Model.nick = nick;
        }
    }
}
