/*
 * Serializable purchase settings: retry delay and its growth per retry, a try limit, a logging
 * switch, a store public key and SKU lists.
 */
using System;

namespace zaltanix.inapp
{
    [Serializable]
    public class InAppSettings
    {
        public float initialRetryDelay;
        public float delayPerAditionalRetry;
        public int maxPurchaseTries;
        public bool enableLibraryLogs;
        public string googlePlayPublicKey;
        public string[] appStoreSkus;
        public string[] googlePlaySkus;
        public string[] currentSkus;
    }
}
