/*
 * Rebuilds an item list from saved item ids by looking each id up in a warehouse, and drops any id
 * the warehouse cannot find. Init clears the list first, so calling it again replaces the items
 * instead of appending them.
 */
using System.Collections.Generic;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Game;

namespace zaltanix.corebase
{
    public class Inventory
    {
        private readonly List< Item > _items = new List< Item >();

        public void Init( InventoryStaticModel template, InventoryDynamicModel data, IWarehouse< Item > items, GameDynamicModel game )
        {
            _items.Clear();
            foreach( string id in data.items )
            {
                Item item = items.Find( id );
                if( item != null )
                    _items.Add( item );
            }
        }
    }
}
