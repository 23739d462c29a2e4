/*
 * Mutable sale state holding the purchase count that IncrementalSale.TimesPurchased reads.
 */
namespace Zaltanix.Core.Game.Base.Model.IncrementalSales
{
    public class IncrementalSaleDynamicModel
    {
        public int times_purchased { get; set; }
    }
}
