/*
 * Finds and frees improvement views in per-template pools: an improvement's TemplateId selects the
 * pool and its Id selects the view.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Views.Rooms.Improvements;

namespace Zaltanix.Zombies.Controllers.Rooms.Improvements
{
    public class RoomImprovementsController : PooledByTypeController
    {
        public RoomImprovementView FindView(RoomImprovement improvement)
        {
            return FindPool(improvement.TemplateId)?.Find<RoomImprovement, RoomImprovementView>(model => model.Id == improvement.Id);
        }

        public void FreeView(RoomImprovementView view)
        {
            // A view without a model is left alone, since its template pool cannot be looked up.
            if (view.Model != null)
                FindPool(view.Model.TemplateId).FreeView(view);
        }
    }
}
