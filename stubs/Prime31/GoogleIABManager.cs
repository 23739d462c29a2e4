// Stand-in for Prime31's GoogleIABManager (Google Play billing plugin, not rebuilt): the billing events.
using System;

namespace Prime31
{
    public static class GoogleIABManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;

        /// <summary>
        /// Events fire only through these calls here, not from Google Play billing.
        /// </summary>
        internal static void RaiseBillingSupported() => billingSupportedEvent?.Invoke();

        internal static void RaisePurchaseSucceeded(GooglePurchase purchase) => purchaseSucceededEvent?.Invoke(purchase);

        internal static void RaisePurchaseFailed(string error, int response) => purchaseFailedEvent?.Invoke(error, response);

        internal static void Reset()
        {
            billingSupportedEvent = null;
            purchaseSucceededEvent = null;
            purchaseFailedEvent = null;
        }
    }
}
