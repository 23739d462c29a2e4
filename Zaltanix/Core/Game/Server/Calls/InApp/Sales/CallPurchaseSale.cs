/*
 * Server call with a sale id and a receipt. Prizes default to an empty array, not null.
 */
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.gachas;

namespace Zaltanix.Core.Game.Server.Calls.InApp.Sales
{
    public class CallPurchaseSale : CallBase
    {
        public string saleId;
        public string receipt;
        public GachaPrizesModel[] prizes = new GachaPrizesModel[ 0 ];
    }
}
