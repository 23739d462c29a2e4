/*
 * Exposes the serialized sale settings through IIncrementalSale. It reads the purchase count from
 * a separate dynamic model that AssociateWith swaps in.
 */
namespace Zaltanix.Core.Game.Base.Model.IncrementalSales
{
    public class IncrementalSale : IIncrementalSale
    {
        public string id;
        public string prize;
        public string resource;
        public int base_price;
        /// <summary>
        /// Stays 1 unless the data sets it; amount below works the same way.
        /// </summary>
        public int multiplier = 1;
        public int limit;
        public int end_time;
        public int amount = 1;

        public string Id => id;
        public string Prize => prize;
        public string Resource => resource;
        public int BasePrice => base_price;
        public int TimesPurchased => Data.times_purchased;
        public int Multiplier => multiplier;
        public int Limit => limit;
        public int EndTime => end_time;
        public int Amount => amount;
        /// <summary>
        /// Starts with a fresh model, so TimesPurchased is 0 before AssociateWith is called.
        /// </summary>
        public IncrementalSaleDynamicModel Data { get; private set; } = new IncrementalSaleDynamicModel();

        public void AssociateWith( IncrementalSaleDynamicModel data )
        {
            Data = data;
        }
    }
}
