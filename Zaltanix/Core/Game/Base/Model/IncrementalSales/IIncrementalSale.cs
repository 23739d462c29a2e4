/*
 * Read-only view of an incremental sale. Its settings come from static fields, and its purchase
 * count comes from a dynamic model attached by AssociateWith.
 */
namespace Zaltanix.Core.Game.Base.Model.IncrementalSales
{
    public interface IIncrementalSale
    {
        string Id { get; }
        string Prize { get; }
        string Resource { get; }
        int BasePrice { get; }
        int TimesPurchased { get; }
        int Multiplier { get; }
        int Limit { get; }
        int EndTime { get; }
        int Amount { get; }
        IncrementalSaleDynamicModel Data { get; }

        void AssociateWith( IncrementalSaleDynamicModel data );
    }
}
