using UnityEngine;

namespace Zaltanix.Core.Analytics
{
    // No analytics service is reached from here: every event is written to the log.
    public class AnalyticsProvider : IAnalyticsProvider
    {
        /// <summary>
        /// Every overload writes the event's ToString after the same prefix, so one log filter
        /// catches all event kinds.
        /// </summary>
        public void SendEvent( DesignEvent e )
        {
            Debug.Log( "#Analytics# " + e );
        }

        public void SendEvent( ErrorEvent e )
        {
            Debug.Log( "#Analytics# " + e );
        }

        public void SendEvent( ResourceEvent e )
        {
            Debug.Log( "#Analytics# " + e );
        }

        public void SetCurrencyCode( string currencyCode )
        {
            Debug.Log( "#Analytics# currency " + currencyCode );
        }
    }
}
