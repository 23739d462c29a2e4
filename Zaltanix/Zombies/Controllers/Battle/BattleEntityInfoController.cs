/*
 * Pooled controller pairing battle entity info models with their views; all of its behaviour is
 * inherited.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Views.Combat;

namespace Zaltanix.Zombies.Controllers.Battle
{
    public class BattleEntityInfoController : PooledController<BattleEntityInfo, BattleEntityInfoView>
    {
    }
}
