/*
 * Per-template building data held as arrays indexed by level, read through At so that a level
 * outside an array, including -1, yields 0 instead of throwing.
 */
namespace zaltanix.buildings
{
    public class BuildingStaticModel
    {
        public string id;
        public int[] max_per_main_building_level = new int[ 0 ];
        public int[] required_level = new int[ 0 ];
        public string worker_required;
        public string[][] build_resource = new string[ 0 ][];
        public int[][] build_cost = new int[ 0 ][];
        public int[] build_time = new int[ 0 ];
        public string produced_resource;
        public int[] production_per_hour = new int[ 0 ];
        public int[] production_capacity = new int[ 0 ];
        public string storage_resource;
        public int[] storage = new int[ 0 ];
        public int[] worker_slots = new int[ 0 ];
        public int[] fighter_slots = new int[ 0 ];
        public int[] boost_cost = new int[ 0 ];
        public int boost_duration;

        /// <summary>
        /// The build_time array sets the level count: with four entries, levels 0 to 3 exist and
        /// MaxLevel is 3.
        /// </summary>
        public int MaxLevel => build_time.Length - 1;

        public static int At( int[] values, int level )
        {
            return level >= 0 && level < values.Length ? values[ level ] : 0;
        }
    }
}
