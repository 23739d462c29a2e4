/*
 * Pairs a building's static template with its dynamic data. It forwards ids, the building flag and
 * the required worker. Build resources and costs come from per-level tables indexed by level and
 * then by slot.
 */
namespace zaltanix.buildings
{
    public class Building
    {
        public Building( BuildingStaticModel template, BuildingDynamicModel data )
        {
            Template = template;
            Data = data;
        }

        public string Id => Data.id;
        public string TemplateId => Template.id;
        public BuildingStaticModel Template { get; }
        public BuildingDynamicModel Data { get; }
        public bool IsBuilding => Data.building;
        public string WorkerRequired => Template.worker_required;

        public string GetBuildResource( int level, int index )
        {
            // Out-of-range level or slot gives null; e.g. level 1, slot 0 reads
            // build_resource[1][0].
            return level >= 0 && level < Template.build_resource.Length && index < Template.build_resource[ level ].Length ? Template.build_resource[ level ][ index ] : null;
        }

        public int GetBuildCost( int level, int index )
        {
            // Same lookup on build_cost, giving 0 when the level or slot is out of range.
            return level >= 0 && level < Template.build_cost.Length && index < Template.build_cost[ level ].Length ? Template.build_cost[ level ][ index ] : 0;
        }

        public int GetBuildDuration( int level )
        {
            return BuildingStaticModel.At( Template.build_time, level );
        }
    }
}
