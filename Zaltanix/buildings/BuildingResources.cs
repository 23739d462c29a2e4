using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.buildings
{
    // The premium currency, what other resources (and seconds of building, "time") are worth in it, and the user's
    // capacity for each resource before storage buildings add to it.
    public class BuildingResources
    {
        public string premium_resource;
        public Dictionary< string, float > premium_rates = new Dictionary< string, float >();
        public Dictionary< string, int > base_capacity = new Dictionary< string, int >();

        public string GetPremiumId()
        {
            return premium_resource;
        }

        public int CalculateConversionToPremium( string resourceId, int amount )
        {
            // The premium resource converts one to one, whatever the amount.
            if( resourceId == premium_resource )
                return amount;
            // Rates are units per premium, rounded up: 10 units at rate 3 cost 4. Null, unknown
            // ids and amounts of 0 or less cost nothing.
            return amount > 0 && resourceId != null && premium_rates.TryGetValue( resourceId, out float rate ) ? Mathf.CeilToInt( amount / rate ) : 0;
        }
    }
}
