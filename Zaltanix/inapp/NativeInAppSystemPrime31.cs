/*
 * Shared product-data loading for the Prime31 stores. Initialize sets up IAP with the Google Play
 * key and resets the retry state, and RequestInAppsData asks for both stores' sku lists. A null or
 * empty answer schedules another request with a growing delay. A non-empty answer rebuilds
 * nativeInApps, checks it against settings.currentSkus in both directions, sets the analytics
 * currency and passes the dictionary to the store subclass through the abstract overload.
 */
using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;

using Zaltanix.Core.Analytics;

using Prime31;

namespace zaltanix.inapp
{
    public abstract class NativeInAppSystemPrime31 : NativeInAppSystem
    {
        /// <summary>
        /// Number of consecutive empty answers; it is reported in the data error event and reset on
        /// success.
        /// </summary>
        private int _retryCount;

        public override void Initialize()
        {
            base.Initialize();

            IAP.init( settings.googlePlayPublicKey );

            _retryCount = 0;
            _retryDelay = settings.initialRetryDelay;
        }

        public override void RequestInAppsData()
        {
            SendInAppDataRequestAnalytic();

            base.RequestInAppsData();
            // The callback is the private List overload below; the abstract Dictionary overload is
            // reached only from there.
            IAP.requestProductData(
                settings.appStoreSkus,
                settings.googlePlaySkus,
                OnInAppsDataReceived );
        }

        private void OnInAppsDataReceived( List< IAPProduct > products )
        {
            if( products == null || products.Count == 0 )
            {
                UnityEngine.Debug.Log( "#InApp# received fail" );
                // The retry uses the current delay, and then the delay grows. Example with
                // initialRetryDelay 2 and delayPerAditionalRetry 3: retries come after 2, 5 and 8
                // seconds. A Purchase in between resets _retryDelay to the initial value.
                StartCoroutine( RetryRequestInAppsData( _retryDelay ) );

                _retryDelay += settings.delayPerAditionalRetry;
                _retryCount++;
                SendInAppDataErrorAnalytic( _retryCount );
                return;
            }

            _retryCount = 0;
            SendInAppDataReceivedAnalytic();

            UnityEngine.Debug.Log( "#InApp# received total products: " + products.Count );
            areNativeInAppsLoaded = true;

            // Cleared first so products dropped by the store do not linger; Add throws if two
            // products share a productId.
            nativeInApps.Clear();
            foreach ( var product in products )
            {
                NativeInApp _nativeInApp = new NativeInApp( product.productId, product.title, product.description, product.price, product.currencySymbol, product.currencyCode, product.priceValue );
                nativeInApps.Add( _nativeInApp.sku, _nativeInApp );
                UnityEngine.Debug.Log( "#InApp# PRODUCT nativeInApp.sku: " + _nativeInApp.sku + ", price: " + product.price );

                SendInAppReceivedAnalytic( product.productId );
                // A server product with no matching client sku is reported but still kept in the
                // dictionary.
                if( !HasLocalSku( product.productId ) )
                {
                    SendInAppMissingLocalSkuErrorAnalytic( product.productId );
                }
            }

            // Reverse check: client skus that the store did not return.
            foreach( var sku in settings.currentSkus )
            {
                if( !HasInApp( sku ) )
                {
                    SendSkuMissingInAppErrorAnalytic( sku );
                }
            }

            if( nativeInApps.Count > 0 )
            {
                // The currency comes from the first product only and is passed on only when it is
                // three characters long, as ISO 4217 codes are.
                var currencyCode = products[ 0 ].currencyCode;
                if( !string.IsNullOrEmpty( currencyCode ) && currencyCode.Length == 3 )
                {
                    analyticsProvider.SetCurrencyCode( currencyCode );
                }
            }

            // Resolves to the abstract Dictionary overload, not back to this method, because of
            // the argument type.
            OnInAppsDataReceived( nativeInApps );
        }

        protected abstract void OnInAppsDataReceived( Dictionary< string, NativeInApp > products );

        private bool HasLocalSku( string productId )
        {
            foreach( var sku in settings.currentSkus )
            {
                if( sku == productId )
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Linear scan over the values; because the keys are skus, this gives the same answer as a
        /// key lookup.
        /// </summary>
        private bool HasInApp( string sku )
        {
            foreach( var nativeInApp in nativeInApps.Values )
            {
                if( nativeInApp.sku == sku )
                    return true;
            }
            return false;
        }

        private void SendInAppDataRequestAnalytic()
        {
            var designEventCategory = new[] { "InApps", "Data" };
            var e = new DesignEvent( "REQUESTED", null, designEventCategory );
            analyticsProvider.SendEvent( e );
        }

        private void SendInAppDataReceivedAnalytic()
        {
            var designEventCategory = new[] { "InApps", "Data" };
            var e = new DesignEvent( "RECEIVED_OK", null, designEventCategory );
            analyticsProvider.SendEvent( e );
        }

        private void SendInAppReceivedAnalytic( string productId )
        {
            var designEventCategory = new[] { "InApps", "Data" };
            var e = new DesignEvent( productId, null, designEventCategory );
            analyticsProvider.SendEvent( e );
        }

        private void SendInAppDataErrorAnalytic( int tryCount )
        {
            var errorEvent = new ErrorEvent( "INAPP_DATA_NOT_RECEIVED", ErrorEvent.ESeverity.Info, "Failed to receive InApp native data for Prime31. Try count: " + tryCount );
            analyticsProvider.SendEvent( errorEvent );

            var designEventCategory = new[] { "InApps", "Data" };
            var e = new DesignEvent( "INAPP_DATA_NOT_RECEIVED", null, designEventCategory );
            analyticsProvider.SendEvent( e );
        }

        private void SendInAppMissingLocalSkuErrorAnalytic( string productId )
        {
            var errorEvent = new ErrorEvent( "INAPP_DATA_NO_LOCAL_SKU", ErrorEvent.ESeverity.Error, "InApp " + productId + " from server has no SKU defined in the client." );
            analyticsProvider.SendEvent( errorEvent );
        }

        private void SendSkuMissingInAppErrorAnalytic( string sku )
        {
            var errorEvent = new ErrorEvent( "SKU_MISSING_INAPP", ErrorEvent.ESeverity.Error, "Client SKU " + sku + " did not receive a matching InApp from server." );
            analyticsProvider.SendEvent( errorEvent );
        }
    }
}
