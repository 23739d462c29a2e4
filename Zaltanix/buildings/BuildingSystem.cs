/*
 * Game-side building actions built on BuildingsController and the user's resources: recomputing
 * free workers, issuing unique building ids, premium production boosts, boost and build timers,
 * and cancelling a build with a refund. All timing reads the controller's time field. Methods that
 * take a building id look it up with GetData and use the result directly, so the id must exist.
 */
using System.Linq;
using UnityEngine;
using zaltanix.corebase.user;
using Zenject;

namespace zaltanix.buildings
{
    public class BuildingSystem
    {
        [ Inject ] private BuildingsController _buildingsController;
        [ Inject ] private UserController _userController;

        private int _lastId;

        // Workers (builders) are free when their capacity is not taken by a building in progress.
        public void UpdateResources()
        {
            var buildings = _buildingsController.Buildings;
            foreach( string worker in buildings.Select( b => _buildingsController.GetTemplate( b.templateId ).worker_required ).Where( w => !string.IsNullOrEmpty( w ) ).Distinct() )
            {
                int busy = buildings.Count( b => b.building && _buildingsController.GetTemplate( b.templateId ).worker_required == worker );
                int free = _buildingsController.CalculateMaxCapacity( worker ) - busy;
                // Adding the difference sets the amount to exactly free. For example, capacity 3
                // with 1 build running gives 2, whether the user held 0 (adds 2) or 5 (adds -3).
                _userController.AddResourceAmount( worker, free - _userController.GetResourceAmount( worker ) );
            }
        }

        public string GetNewBuildingId( string templateId )
        {
            string id;
            do
            {
                // For template "hut" at time 500 this gives "hut-500-1". If that id is taken, the
                // loop retries with the next counter value.
                id = templateId + "-" + _buildingsController.time + "-" + ++_lastId;
            }
            while( _buildingsController.GetData( id ) != null );

            return id;
        }

        public int BoostProduction( string buildingId )
        {
            BuildingDynamicModel data = _buildingsController.GetData( buildingId );
            // No boost is given for a building that has not reached level 0, or while a boost
            // still runs; a result of 0 means nothing was spent.
            if( data.level < 0 || CalculateRemainingBoostTime( buildingId ) > 0 )
                return 0;
            BuildingStaticModel template = _buildingsController.GetTemplate( data.templateId );
            string premium = _buildingsController.resources.GetPremiumId();
            int cost = BuildingStaticModel.At( template.boost_cost, data.level );
            if( _userController.GetResourceAmount( premium ) < cost )
                return 0;
            // Production up to now is settled at the unboosted rate first, so the doubled rate
            // covers only the time after this call.
            _buildingsController.Produce( buildingId, 1f );
            _userController.SpendResource( premium, cost );
            data.boost_end = _buildingsController.time + template.boost_duration;
            return cost;
        }

        public int CalculateRemainingBoostTime( string buildingId )
        {
            BuildingDynamicModel data = _buildingsController.GetData( buildingId );
            return Mathf.Max( 0, data.boost_end - _buildingsController.time );
        }

        public int CalculateBuildRemainingTime( string buildingId, int level )
        {
            return _buildingsController.CalculateBuildRemainingTime( buildingId, level );
        }

        public bool CheckBuildCompletion( string buildingId )
        {
            BuildingDynamicModel data = _buildingsController.GetData( buildingId );
            // This only reports completion; BuildingsController.FinishBuild is what completes the
            // build.
            return data.building && _buildingsController.time >= data.build_end;
        }

        // Cancelling gives back what the build in progress cost; the building keeps its previous level.
        public int CancelBuild( string buildingId )
        {
            BuildingDynamicModel data = _buildingsController.GetData( buildingId );
            if( !data.building )
                return 0;
            var building = new Building( _buildingsController.GetTemplate( data.templateId ), data );
            // The build in progress is for level + 1, and both of its cost slots are refunded.
            for( int i = 0; i < 2; i++ )
                _userController.AddResourceAmount( building.GetBuildResource( data.level + 1, i ), building.GetBuildCost( data.level + 1, i ) );
            data.building = false;
            data.last_production = _buildingsController.time;
            // Only the first slot's cost is returned.
            return building.GetBuildCost( data.level + 1, 0 );
        }
    }
}
