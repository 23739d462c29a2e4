/*
 * Saved state of one placed building; level starts at -1, meaning no build has completed yet.
 */
namespace zaltanix.buildings
{
    public class BuildingDynamicModel
    {
        public string id;
        public string templateId;
        public int level = -1;
        public bool building;
        public int build_end;
        public int last_production;
        public float produced;
        public int boost_end;
    }
}
