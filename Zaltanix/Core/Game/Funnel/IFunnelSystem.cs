/*
 * Defines whether a funnel id is set and what that id is.
 */
namespace Zaltanix.Core.Game.Funnel
{
    public interface IFunnelSystem
    {
        bool HasFunnel { get; }
        string FunnelId { get; }
    }
}
