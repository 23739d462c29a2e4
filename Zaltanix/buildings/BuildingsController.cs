/*
 * Holds the current server second and checks every building operation against the main building
 * level, the per-template quantity, the user's resources and workers before changing the dynamic
 * model. Each operation calls Begin, and Fail records an error code while returning false, so
 * after a false result the caller reads lastOperation.errorCode. Production accrues fractionally
 * in produced, capped per level. CollectResources removes its whole part within the user's free
 * storage, where storage is a base value plus every storage building of that resource.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using zaltanix.corebase.user;
using zaltanix.coreserver.controllers;
using Zaltanix.Game;
using Zaltanix.Kernel;
using Zenject;

namespace zaltanix.buildings
{
    // The building rules the client shares with the server: what may be built, when, at what cost, and what it produces.
    public class BuildingsController
    {
        [ Inject ] private GameStaticModel _gameStaticModel;
        [ Inject( Id = "localplayer" ) ] private GameDynamicModel _gameDynamicModel;
        [ Inject ] private UserController _userController;

        public string main_building_id { get; set; }
        /// <summary>
        /// Current server second, set by each SecondElapsedEvent and by UpdateTime; every build,
        /// boost and production timer is compared against it.
        /// </summary>
        public int time;
        public BuildingOperation lastOperation = new BuildingOperation();

        public BuildingResources resources => _gameStaticModel.building_resources;

        public IEnumerable< BuildingDynamicModel > Buildings => _gameDynamicModel.buildings.Values;

        [ Inject ]
        private void FollowServerTime( IMessageBusGlobalSubscriber messageBus )
        {
            messageBus.Subscribe< ServerTimeController.SecondElapsedEvent >( e => time = ( ( ServerTimeController.SecondElapsedEvent )e ).Time );
        }

        public void UpdateTime( int time )
        {
            this.time = time;
        }

        public BuildingStaticModel GetTemplate( string templateId )
        {
            return _gameStaticModel.GetBuilding( templateId );
        }

        public BuildingDynamicModel GetData( string buildingId )
        {
            return _gameDynamicModel.buildings.TryGetValue( buildingId, out BuildingDynamicModel data ) ? data : null;
        }

        /// <summary>
        /// main_building_id must name a stored building, since GetData returns null otherwise and
        /// level is read directly.
        /// </summary>
        private int MainBuildingLevel => GetData( main_building_id ).level;

        public bool CanBeBuiltByLevel( string templateId, int level )
        {
            BuildingStaticModel template = GetTemplate( templateId );
            // Two rules apply: the level must be within the template's levels, and the main
            // building must be at least at required_level for it. A level past the required_level
            // array requires 0.
            return level <= template.MaxLevel && BuildingStaticModel.At( template.required_level, level ) <= MainBuildingLevel;
        }

        public bool CanBeBuiltByQuantity( string templateId )
        {
            BuildingStaticModel template = GetTemplate( templateId );
            // The main level is clamped into the array, so with [1, 2, 4] a main level of 5 allows
            // 4 and a main level of -1 allows 1. Buildings still under construction count toward
            // the total.
            int max = template.max_per_main_building_level[ Mathf.Clamp( MainBuildingLevel, 0, template.max_per_main_building_level.Length - 1 ) ];
            return Buildings.Count( b => b.templateId == templateId ) < max;
        }

        public bool CanBeBuiltByResources( string templateId, int level )
        {
            // Only the template's costs matter here, so no dynamic data is passed. Each level has
            // two cost slots, and a resource the user never had counts as 0.
            var building = new Building( GetTemplate( templateId ), null );
            for( int i = 0; i < 2; i++ )
            {
                if( _userController.GetResourceAmount( building.GetBuildResource( level, i ) ) < building.GetBuildCost( level, i ) )
                    return false;
            }

            return true;
        }

        public bool RequiresWorker( string templateId )
        {
            return !string.IsNullOrEmpty( GetTemplate( templateId ).worker_required );
        }

        // With spendResources the costs are checked here; the caller takes them from the user.
        public bool Create( string buildingId, string templateId, bool spendResources )
        {
            // Quantity is checked last, so a failing level, cost or worker check reports its own
            // code first.
            if( !Check( "CREATE", templateId, 0, spendResources ) || !CheckQuantity( templateId ) )
                return false;
            // The new building starts at the default level -1 in building state, and Complete
            // raises it to 0. build_time[0] is read directly, so the template needs at least one
            // level.
            _gameDynamicModel.SetBuilding( buildingId, new BuildingDynamicModel
            {
                id = buildingId,
                templateId = templateId,
                building = true,
                build_end = time + GetTemplate( templateId ).build_time[ 0 ],
                last_production = time
            } );
            return true;
        }

        public bool Build( string buildingId, int level, bool spendResources )
        {
            BuildingDynamicModel data = GetData( buildingId );
            // Only the next level can be started, and not while another build runs; the level
            // itself changes later, in Complete.
            if( !CheckUpgrade( "BUILD", data, level ) || !Check( "BUILD", data.templateId, level, spendResources ) )
                return false;
            data.building = true;
            data.build_end = time + BuildingStaticModel.At( GetTemplate( data.templateId ).build_time, level );
            return true;
        }

        public bool BuildInstantly( string buildingId, int level, bool spendResources )
        {
            BuildingDynamicModel data = GetData( buildingId );
            if( !CheckUpgrade( "BUILD_INSTANTLY", data, level ) )
                return false;
            // Unlike Build, this checks no worker and uses no building state: the level is set at
            // once. The premium balance is only compared here, not taken.
            if( !CanBeBuiltByLevel( data.templateId, level ) )
                return Fail( BuildingOperation.LevelRequired );
            if( spendResources && _userController.GetResourceAmount( resources.GetPremiumId() ) < CalculateBuildPremiumCost( buildingId, level ) )
                return Fail( BuildingOperation.NotEnoughResources );
            data.level = level;
            return true;
        }

        public bool FinishBuild( string buildingId )
        {
            BuildingDynamicModel data = GetData( buildingId );
            Begin( "FINISH" );
            if( !data.building )
                return Fail( BuildingOperation.NotBuilding );
            if( time < data.build_end )
                return Fail( BuildingOperation.NotFinished );
            Complete( data );
            return true;
        }

        // Finishing with premium spends it here when spendResources is set.
        public bool FinishBuildInstantly( string buildingId, bool spendResources )
        {
            BuildingDynamicModel data = GetData( buildingId );
            Begin( "FINISH_INSTANTLY" );
            if( !data.building )
                return Fail( BuildingOperation.NotBuilding );
            // The premium price is the remaining time of the level in progress, so it drops as the
            // build nears its end.
            int cost = CalculateFinishPremiumCost( buildingId, data.level + 1 );
            if( spendResources )
            {
                if( _userController.GetResourceAmount( resources.GetPremiumId() ) < cost )
                    return Fail( BuildingOperation.NotEnoughResources );
                _userController.SpendResource( resources.GetPremiumId(), cost );
            }

            Complete( data );
            return true;
        }

        public int CalculateBuildRemainingTime( string buildingId, int level )
        {
            BuildingDynamicModel data = GetData( buildingId );
            // There are three cases. A level already reached costs 0 seconds. The level in
            // progress costs the time left, so build_end 1300 at time 1250 gives 50. Any other
            // level costs its full build_time.
            if( level <= data.level )
                return 0;
            if( data.building && level == data.level + 1 )
                return Mathf.Max( 0, data.build_end - time );
            return BuildingStaticModel.At( GetTemplate( data.templateId ).build_time, level );
        }

        public int CalculateFinishPremiumCost( string buildingId, int level )
        {
            // Seconds go through the "time" premium rate and round up: at rate 60, 50 seconds cost
            // 1 premium and 61 seconds cost 2.
            return resources.CalculateConversionToPremium( "time", CalculateBuildRemainingTime( buildingId, level ) );
        }

        public int CalculateBuildPremiumCost( string buildingId, int level )
        {
            BuildingDynamicModel data = GetData( buildingId );
            var building = new Building( GetTemplate( data.templateId ), data );
            // The instant price adds the time part and both resource slots, each converted and
            // rounded up on its own.
            int cost = resources.CalculateConversionToPremium( "time", building.GetBuildDuration( level ) );
            for( int i = 0; i < 2; i++ )
                cost += resources.CalculateConversionToPremium( building.GetBuildResource( level, i ), building.GetBuildCost( level, i ) );
            return cost;
        }

        public int CalculateMaxCapacity( string resourceId )
        {
            // A resource with no base entry starts at 0. Each storage building adds its storage at
            // its current level, so one at level -1 adds nothing.
            resources.base_capacity.TryGetValue( resourceId, out int capacity );
            foreach( BuildingDynamicModel data in Buildings )
            {
                BuildingStaticModel template = GetTemplate( data.templateId );
                if( template.storage_resource == resourceId )
                    capacity += BuildingStaticModel.At( template.storage, data.level );
            }

            return capacity;
        }

        public int CollectResources( string buildingId )
        {
            BuildingDynamicModel data = GetData( buildingId );
            BuildingStaticModel template = GetTemplate( data.templateId );
            // room is negative when the user holds more than capacity, and it is floored at 0.
            // With produced 7.6 and room 5, 5 units are taken and 2.6 stay. This method only
            // removes the count from produced and does not add it to the user.
            int room = CalculateMaxCapacity( template.produced_resource ) - _userController.GetResourceAmount( template.produced_resource );
            int collected = Mathf.Clamp( Mathf.FloorToInt( data.produced ), 0, Mathf.Max( 0, room ) );
            data.produced -= collected;
            return collected;
        }

        public int Produce( string buildingId, float rateMultiplier )
        {
            BuildingDynamicModel data = GetData( buildingId );
            BuildingStaticModel template = GetTemplate( data.templateId );
            int elapsed = time - data.last_production;
            // last_production advances before the early return, so seconds spent building, or
            // before the first level completes, are never produced later.
            data.last_production = time;
            if( data.building || data.level < 0 || elapsed <= 0 )
                return 0;
            // An active boost doubles the rate.
            float boost = data.boost_end > time ? 2f : 1f;
            float before = data.produced;
            float capacity = BuildingStaticModel.At( template.production_capacity, data.level );
            // The rate is per hour, so 360 per hour over 100 unboosted seconds adds 10 units,
            // capped at the level's production_capacity.
            data.produced = Mathf.Min( capacity, data.produced + elapsed * BuildingStaticModel.At( template.production_per_hour, data.level ) * boost * rateMultiplier / 3600f );
            // Returns the whole units newly crossed: going from 2.7 to 4.1 gives 2.
            return Mathf.FloorToInt( data.produced ) - Mathf.FloorToInt( before );
        }

        private void Complete( BuildingDynamicModel data )
        {
            data.level++;
            data.building = false;
            data.last_production = time;
        }

        private bool CheckUpgrade( string operation, BuildingDynamicModel data, int level )
        {
            Begin( operation );
            if( data.building )
                return Fail( BuildingOperation.Busy );
            // Fail always returns false, so the || records LevelRequired only when level is not
            // the next one.
            return level == data.level + 1 || Fail( BuildingOperation.LevelRequired );
        }

        private bool Check( string operation, string templateId, int level, bool spendResources )
        {
            Begin( operation );
            if( !CanBeBuiltByLevel( templateId, level ) )
                return Fail( BuildingOperation.LevelRequired );
            if( spendResources && !CanBeBuiltByResources( templateId, level ) )
                return Fail( BuildingOperation.NotEnoughResources );
            // A worker is required here but not taken; BuildingSystem.UpdateResources recomputes
            // free workers from the builds in progress.
            if( RequiresWorker( templateId ) && _userController.GetResourceAmount( GetTemplate( templateId ).worker_required ) < 1 )
                return Fail( BuildingOperation.NoWorker );
            return true;
        }

        private bool CheckQuantity( string templateId )
        {
            return CanBeBuiltByQuantity( templateId ) || Fail( BuildingOperation.QuantityReached );
        }

        private void Begin( string operation )
        {
            // Each operation gets a new instance, so an old errorCode never carries over.
            lastOperation = new BuildingOperation { name = operation };
        }

        private bool Fail( int errorCode )
        {
            lastOperation.errorCode = errorCode;
            return false;
        }
    }
}
