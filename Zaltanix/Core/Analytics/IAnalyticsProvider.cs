/*
 * Defines how design, error and resource events are sent and how the currency code is set.
 */
namespace Zaltanix.Core.Analytics
{
    public interface IAnalyticsProvider
    {
        void SendEvent( DesignEvent e );
        void SendEvent( ErrorEvent e );
        void SendEvent( ResourceEvent e );
        void SetCurrencyCode( string currencyCode );
    }
}
