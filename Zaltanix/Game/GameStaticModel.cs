/*
 * Holds template data in maps keyed by id, plus single objects for configuration, building
 * resources and leveling. Every field starts non-null and each getter returns null for a null or
 * unknown id, so lookups made before loading miss instead of throwing.
 */
using System.Collections.Generic;
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.inapp;
using zaltanix.resources;
using Zaltanix.Core.Game.Arenas;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Config;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using ItemStaticModel = zaltanix.corebase.models.ItemStaticModel;

namespace Zaltanix.Game
{
    // The game's templates, as read from the game data.
    public class GameStaticModel
    {
        public ConfigurationStaticModel configuration = new ConfigurationStaticModel();
        public BuildingResources building_resources = new BuildingResources();
        public IDictionary< string, ResourceStaticModel > resources = new Dictionary< string, ResourceStaticModel >();
        public IDictionary< string, BuildingStaticModel > buildings = new Dictionary< string, BuildingStaticModel >();
        public IDictionary< string, RoomStaticModel > rooms = new Dictionary< string, RoomStaticModel >();
        public IDictionary< string, RoomImprovementStaticModel > room_improvements = new Dictionary< string, RoomImprovementStaticModel >();
        public IDictionary< string, CharacterStaticModel > characters = new Dictionary< string, CharacterStaticModel >();
        public Leveling leveling = new Leveling();
        public IDictionary< string, Zaltanix.Zombies.Model.Items.ItemStaticModel > items = new Dictionary< string, Zaltanix.Zombies.Model.Items.ItemStaticModel >();
        public IDictionary< string, InventoryStaticModel > inventories = new Dictionary< string, InventoryStaticModel >();
        public IDictionary< string, InAppStaticModel > inapps = new Dictionary< string, InAppStaticModel >();
        public IDictionary< string, Sale > sales = new Dictionary< string, Sale >();
        public IDictionary< string, Arena > arenas = new Dictionary< string, Arena >();

        public CharacterStaticModel GetCharacter( string id ) => Get( characters, id );
        /// <summary>
        /// Returns the corebase type while items holds the Zombies type, so the Zombies type must
        /// implicitly convert to the corebase one, as a subclass does.
        /// </summary>
        public ItemStaticModel GetItem( string id ) => Get( items, id );
        public InventoryStaticModel GetInventory( string id ) => Get( inventories, id );
        public ResourceStaticModel GetResource( string id ) => Get( resources, id );
        public InAppStaticModel GetInApp( string id ) => Get( inapps, id );
        /// <summary>
        /// Returns the field itself, so callers share it and can change it.
        /// </summary>
        public Leveling GetLeveling() => leveling;
        public BuildingStaticModel GetBuilding( string id ) => Get( buildings, id );
        public RoomStaticModel GetRoom( string templateId ) => Get( rooms, templateId );
        public RoomImprovementStaticModel GetRoomImprovement( string templateId ) => Get( room_improvements, templateId );
        /// <summary>
        /// Typed as object, so callers must cast it to ConfigurationStaticModel.
        /// </summary>
        public object GetConfiguration() => configuration;

        private static T Get< T >( IDictionary< string, T > values, string id ) where T : class
        {
            // Checked for null first, because Dictionary.TryGetValue throws ArgumentNullException
            // for a null key.
            return id != null && values.TryGetValue( id, out T value ) ? value : null;
        }
    }
}
