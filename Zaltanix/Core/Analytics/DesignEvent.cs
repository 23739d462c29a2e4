/*
 * Holds a design event's id, optional key/value data and category path, set only by the
 * constructor, and turns them into one log line in ToString.
 */
using System.Collections.Generic;
using System.Linq;

namespace Zaltanix.Core.Analytics
{
    public class DesignEvent
    {
        public string EventId { get; private set; }
        public Dictionary< string, string > CustomData { get; private set; }
        public string[] Categories { get; private set; }

        public DesignEvent( string eventId, Dictionary< string, string > customData, string[] categories )
        {
            EventId = eventId;
            CustomData = customData;
            Categories = categories;
        }

        public override string ToString()
        {
            // A null CustomData adds nothing. Otherwise level=3 and mode=pvp give " {level=3,
            // mode=pvp}".
            var data = CustomData == null ? string.Empty : " {" + string.Join( ", ", CustomData.Select( d => d.Key + "=" + d.Value ) ) + "}";
            // Categories ui and shop with id open give "Design ui:shop:open".
            return "Design " + string.Join( ":", Categories ) + ":" + EventId + data;
        }
    }
}
