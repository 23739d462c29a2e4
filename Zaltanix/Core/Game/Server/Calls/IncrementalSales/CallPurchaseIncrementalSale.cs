/*
 * Server call carrying an incremental sale id, an item count, and maps of created items and
 * characters. Zenject builds it through the nested PlaceholderFactory.
 */
using System.Collections.Generic;
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.Core.Game.Server.Calls.IncrementalSales
{
    public class CallPurchaseIncrementalSale : CallBase
    {
        public class Factory : PlaceholderFactory< CallPurchaseIncrementalSale >
        {
        }

        public string incrementalSaleId;
        public int itemsBought;
        public Dictionary< string, string > items_created;
        public Dictionary< string, string > characters_created;
    }
}
