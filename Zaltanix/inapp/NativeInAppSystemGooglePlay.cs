/*
 * Google Play purchases go straight through the Prime31 GoogleIAB plugin, and product data is
 * requested only after the plugin reports that billing is supported. Purchase listeners are added
 * for each attempt and removed on either outcome, so repeated purchases do not stack handlers.
 * Every purchased or listed product is consumed so it can be bought again.
 */
using System.Collections.Generic;

using Zaltanix.Core.Analytics;

using CodeStage.AntiCheat.ObscuredTypes;

using Prime31;

namespace zaltanix.inapp
{
    public class NativeInAppSystemGooglePlay : NativeInAppSystemPrime31
    {
        public override void Initialize()
        {
            base.Initialize();

            if( settings.enableLibraryLogs )
                GoogleIAB.enableLogging( true );

            GoogleIABManager.billingSupportedEvent += OnGooglePlayBillingSupported;
        }

        private void OnGooglePlayBillingSupported()
        {
            RequestInAppsData();
        }

        protected override void DoPurchase( string sku )
        {
            lastPurchaseResult = PURCHASE_RESULT.IN_PROCESS;

            GoogleIABManager.purchaseSucceededEvent += OnGooglePlayPurchaseSuccess;
            GoogleIABManager.purchaseFailedEvent += OnGooglePlayPurchaseError;
            GoogleIAB.purchaseProduct( sku );
        }

        public void OnGooglePlayPurchaseSuccess( GooglePurchase _purchase )
        {
            UnsubscribeGooglePlayPurchase();
            GoogleIAB.consumeProduct( _purchase.productId );
            receipt = _purchase.originalJson;
            signature = _purchase.signature;
            // An empty orderId marks the purchase as coming from a test account.
            if( string.IsNullOrEmpty( _purchase.orderId ) )
            {
                isTestAccount = true;
            }
            else
            {
                isTestAccount = false;
            }
            lastPurchaseResult = PURCHASE_RESULT.SUCCESS;
        }

        public void OnGooglePlayPurchaseError( string g, int responseCode )
        {
            UnsubscribeGooglePlayPurchase();
            // Only a message containing response -1002 counts as ERROR, which the base class may
            // retry. Any other failure is reported as CANCEL and ends the purchase.
            if ( g.Contains( "response: -1002" ) )
            {
                lastPurchaseResult = PURCHASE_RESULT.ERROR;
            }
            else
            {
                lastPurchaseResult = PURCHASE_RESULT.CANCEL;
            }
        }

        private void UnsubscribeGooglePlayPurchase()
        {
            GoogleIABManager.purchaseSucceededEvent -= OnGooglePlayPurchaseSuccess;
            GoogleIABManager.purchaseFailedEvent -= OnGooglePlayPurchaseError;
        }

        /// <summary>
        /// Consumes each product in the loaded data, so none stays owned and blocks a later
        /// purchase.
        /// </summary>
        protected override void OnInAppsDataReceived( Dictionary<string, NativeInApp> products )
        {
            foreach( var item in products )
            {
                NativeInApp currentNativeInApp = item.Value;
                GoogleIAB.consumeProduct( currentNativeInApp.sku );
            }
        }
    }
}
