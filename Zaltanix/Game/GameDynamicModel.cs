/*
 * Holds the player's entities in dictionaries keyed by id, along with the user, sale ids and
 * inbox. The Get methods return null for a null or unknown id instead of throwing. SetRoom and
 * SetBuilding add or replace a single entry, and GetItemQuantity adds up item stacks that share a
 * template.
 */
using System.Collections.Generic;
using System.Linq;
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.corebase.models;
using Zaltanix.Core.Game.Base.Model.Inbox;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Model.Squads;

namespace Zaltanix.Game
{
    // The player's state, as the server sends it at login.
    public class GameDynamicModel : IGameDynamicModel
    {
        public Zaltanix.Zombies.UserModel user = new Zaltanix.Zombies.UserModel();
        public IDictionary< string, BuildingDynamicModel > buildings = new Dictionary< string, BuildingDynamicModel >();
        public IDictionary< string, RoomDynamicModel > rooms = new Dictionary< string, RoomDynamicModel >();
        public IDictionary< string, RoomImprovementDynamicModel > room_improvements = new Dictionary< string, RoomImprovementDynamicModel >();
        public IDictionary< string, CharacterDynamicModel > characters = new Dictionary< string, CharacterDynamicModel >();
        public IDictionary< string, ItemDynamicModel > items = new Dictionary< string, ItemDynamicModel >();
        public IDictionary< string, InventoryDynamicModel > inventories = new Dictionary< string, InventoryDynamicModel >();
        public IDictionary< string, SquadDynamicModel > squads = new Dictionary< string, SquadDynamicModel >();
        /// <summary>
        /// Defaults to an empty array rather than null, so Sales yields nothing before any data is
        /// set.
        /// </summary>
        public string[] sales = new string[ 0 ];
        public InBoxModel inbox = new InBoxModel();

        /// <summary>
        /// Each read returns the Keys of whichever dictionary the field holds at that moment.
        /// </summary>
        public IEnumerable< string > Characters => characters.Keys;
        public IEnumerable< string > Squads => squads.Keys;
        public IEnumerable< string > Sales => sales;

        public InBoxModel GetInbox() => inbox;
        public CharacterDynamicModel GetCharacter( string id ) => Get( characters, id );
        public ItemDynamicModel GetItem( string id ) => Get( items, id );
        public InventoryDynamicModel GetInventory( string id ) => Get( inventories, id );
        public SquadDynamicModel GetSquad( string id ) => Get( squads, id );
        public RoomDynamicModel GetRoom( string id ) => Get( rooms, id );

        public int GetItemQuantity( string itemId )
        {
            // Sums quantity over every item with a matching templateId. Stacks of 3 and 5 give 8,
            // and no match gives 0.
            return items.Values.Where( i => i.templateId == itemId ).Sum( i => i.quantity );
        }

        public void SetRoom( string id, RoomDynamicModel data )
        {
            // The indexer adds or overwrites, so a repeated id replaces the entry rather than
            // throwing. SetBuilding works the same way.
            rooms[ id ] = data;
        }

        public void SetBuilding( string id, BuildingDynamicModel data )
        {
            buildings[ id ] = data;
        }

        private static T Get< T >( IDictionary< string, T > values, string id ) where T : class
        {
            // The null check comes first because Dictionary.TryGetValue throws
            // ArgumentNullException for a null key.
            return id != null && values.TryGetValue( id, out T value ) ? value : null;
        }
    }
}
