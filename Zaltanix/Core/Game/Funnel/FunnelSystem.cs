/*
 * Exposes a funnel id field. HasFunnel is false when the id is null or empty.
 */
namespace Zaltanix.Core.Game.Funnel
{
    public class FunnelSystem : IFunnelSystem
    {
        public string funnelId;

        public bool HasFunnel => !string.IsNullOrEmpty( funnelId );
        public string FunnelId => funnelId;
    }
}
