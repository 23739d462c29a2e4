/*
 * Read-only clan view over a ClanDynamicModel that AssociateWith replaces. GetVisualValue returns
 * null for a missing key.
 */
using System.Collections.Generic;

namespace Zaltanix.Frameworks.Clans.Model
{
    public class Clan : IClan
    {
        /// <summary>
        /// Starts empty, so Id and Name are null before AssociateWith is called.
        /// </summary>
        private ClanDynamicModel _data = new ClanDynamicModel();

        public string Id => _data.id;
        public string Name => _data.name;
        public IEnumerable< string > VisualElements => _data.visuals.Keys;

        public void AssociateWith( ClanDynamicModel model )
        {
            _data = model;
        }

        public string GetVisualValue( string key )
        {
            return _data.visuals.TryGetValue( key, out string value ) ? value : null;
        }
    }
}
