/*
 * Request data with no fields of its own beyond CallBase.
 */
using zaltanix.coreserver.calls;

namespace Zaltanix.Zombies.Calls.BattleService.Calls
{
    public class CallAddToActives : CallBase
    {
    }
}
