/*
 * Base flow for native in-app purchases in Unity: Purchase stores the callback and sku, then
 * ForcePurchase calls the store-specific DoPurchase and starts a coroutine that checks
 * lastPurchaseResult every frame. Subclasses must set that field to IN_PROCESS when the store call
 * begins and to SUCCESS, ERROR or CANCEL when it ends. An ERROR starts another attempt until
 * settings.maxPurchaseTries is reached. Once the outcome is final, the coroutine sends one
 * analytics event, invokes the callback and turns the RestartManager minimized check back on a
 * frame later. Receipt, signature, the test-account flag and the product dictionary are set by
 * subclasses.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Zaltanix.Core.Analytics;

using CodeStage.AntiCheat.ObscuredTypes;

using zaltanix.kernel;

using Zenject;

namespace zaltanix.inapp
{
    public abstract class NativeInAppSystem : MonoBehaviour, INativeInAppSystem
    {
        [HideInInspector]
        public InAppSettings settings { get; protected set; }
        /// <summary>
        /// Keyed by sku; created once in Initialize and refilled by subclasses when product data
        /// arrives.
        /// </summary>
        public Dictionary< string, NativeInApp > nativeInApps { get; protected set; }
        public bool areNativeInAppsLoaded { get; protected set; }
        /// <summary>
        /// Drives the purchase state machine: Purchase refuses to start while this is IN_PROCESS,
        /// and WaitForPurchase waits until it leaves that value.
        /// </summary>
        public PURCHASE_RESULT lastPurchaseResult { get; protected set; }

        public string receipt { get; protected set; }
        public string signature { get; protected set; }
        public ObscuredBool isTestAccount { get; protected set; }

        [Inject]
        private RestartManager _restartManager;

        /// <summary>
        /// Attempt count for the current Purchase, reset to 0 there and increased by each
        /// ForcePurchase.
        /// </summary>
        private int _tries;
        private string _lastPurchaseSku;

        /// <summary>
        /// Shared with subclasses: Purchase resets it to settings.initialRetryDelay, and
        /// product-data retries in subclasses read it and grow it.
        /// </summary>
        protected float _retryDelay;

        private Coroutine _waitForPurchaseCoroutine;
        private OnPurchase _purchaseCallback;

        [Inject]
        protected IAnalyticsProvider analyticsProvider;

        public virtual void Initialize()
        {
            Debug.Log( "#InApp# Initialize" );

            // Dependencies are resolved from the project container only on the first call; later
            // calls keep the existing dictionary and only reset the purchase result.
            if( nativeInApps == null )
            {
                DiContainer diContainer = ProjectContext.Instance.Container;

                settings = diContainer.Resolve< InAppSettings >();
                analyticsProvider = diContainer.Resolve< IAnalyticsProvider >();

                nativeInApps = new Dictionary< string, NativeInApp >();
            }

            // Set to ERROR rather than IN_PROCESS so the guard in Purchase does not block the
            // first purchase.
            lastPurchaseResult = PURCHASE_RESULT.ERROR;
        }

        public virtual void RequestInAppsData()
        {
            Debug.Log( "#InApp# RequestInAppsData" );
            areNativeInAppsLoaded = false;
        }

        public void Purchase( string sku, OnPurchase newPurchaseCallback )
        {
            // A second request while one is in flight is dropped, and the earlier callback and sku
            // are kept.
            if( lastPurchaseResult == PURCHASE_RESULT.IN_PROCESS )
                return;

            SendInAppPurchaseStartAnalytic( sku );

            _purchaseCallback = newPurchaseCallback;

            _tries = 0;
            _retryDelay = settings.initialRetryDelay;

            _lastPurchaseSku = sku;
            ForcePurchase( sku );
        }

        protected IEnumerator RetryRequestInAppsData( float time )
        {
            yield return new WaitForSeconds( time );
            RequestInAppsData();
        }

        protected void ForcePurchase( string productId )
        {
            Debug.Log( "ForcePurchase productId: " + productId );
            _tries++;

            // Stays disabled across all retries; only the final outcome in WaitForPurchase
            // schedules it to be turned back on.
            _restartManager.isMinimizedCheckDisabled = true;

            SendInAppPurchaseTryAnalytic( productId, _tries );
            DoPurchase( productId );
            // Drops the handle to any earlier waiting coroutine before a fresh one is started for
            // this attempt.
            StopWaitForPurchase();
            // StartCoroutine runs the body up to its first yield at once, so if DoPurchase already
            // set a final result, the outcome and the callback happen inside this call.
            _waitForPurchaseCoroutine = StartCoroutine( WaitForPurchase() );
        }

        protected abstract void DoPurchase( string productId );

        private IEnumerator WaitForPurchase()
        {
            while( lastPurchaseResult == PURCHASE_RESULT.IN_PROCESS )
            {
                yield return null;
            }

            // Example with maxPurchaseTries 3: attempts run with _tries at 1, 2 and 3. A third
            // ERROR fails the test 3 < 3 and is reported as failed. CANCEL and SUCCESS are never
            // retried.
            if( lastPurchaseResult == PURCHASE_RESULT.ERROR && _tries < settings.maxPurchaseTries )
            {
                ForcePurchase( _lastPurchaseSku );
            }
            else
            {
                switch( lastPurchaseResult )
                {
                    case PURCHASE_RESULT.SUCCESS:
                        SendInAppPurchaseSuccessAnalytic( _lastPurchaseSku );
                        break;
                    case PURCHASE_RESULT.ERROR:
                        SendInAppPurchaseFailedAnalytic( _lastPurchaseSku );
                        break;
                    case PURCHASE_RESULT.CANCEL:
                        SendInAppPurchaseCanceledAnalytic( _lastPurchaseSku );
                        break;
                }

                Debug.Log( "purchase receipt: " + receipt + ", key: " + signature );

                // Started before the callback, so the check comes back on the next frame even if
                // the callback throws.
                StartCoroutine( WaitAndEnableMinimizedCheck() );

                // The callback runs once per Purchase and receives only the final result.
                if( _purchaseCallback != null )
                    _purchaseCallback.Invoke( lastPurchaseResult );
            }

            Debug.Log( "Purchase finished" );
        }

        private IEnumerator WaitAndEnableMinimizedCheck()
        {
            yield return null;

            _restartManager.isMinimizedCheckDisabled = false;
        }

        private void StopWaitForPurchase()
        {
            if( _waitForPurchaseCoroutine != null )
            {
                StopCoroutine( _waitForPurchaseCoroutine );
                _waitForPurchaseCoroutine = null;
            }
        }

        private void SendInAppPurchaseStartAnalytic( string sku )
        {
            var designEventCategory = new[] { "InApps", "Client", "Start" };
            var customData = new Dictionary< string, string > { { "sku", sku } };

            var e = new DesignEvent( sku, customData, designEventCategory );
            analyticsProvider.SendEvent( e );
        }

        private void SendInAppPurchaseTryAnalytic( string sku, int tries )
        {
            var designEventCategory = new[] { "InApps", "Client", "Try" };
            var customData = new Dictionary< string, string > { { "sku", sku }, { "tries", tries.ToString() } };

            var e = new DesignEvent( sku, customData, designEventCategory );
            analyticsProvider.SendEvent( e );
        }

        private void SendInAppPurchaseSuccessAnalytic( string sku )
        {
            var designEventCategory = new[] { "InApps", "Client", "Success" };
            var customData = new Dictionary< string, string > { { "sku", sku } };

            var e = new DesignEvent( sku, customData, designEventCategory );
            analyticsProvider.SendEvent( e );
        }

        private void SendInAppPurchaseFailedAnalytic( string sku )
        {
            var designEventCategory = new[] { "InApps", "Client", "Failed" };
            var customData = new Dictionary< string, string > { { "sku", sku } };

            var e = new DesignEvent( sku, customData, designEventCategory );
            analyticsProvider.SendEvent( e );
        }

        private void SendInAppPurchaseCanceledAnalytic( string sku )
        {
            var designEventCategory = new[] { "InApps", "Client", "Canceled" };
            var customData = new Dictionary< string, string > { { "sku", sku } };

            var e = new DesignEvent( sku, customData, designEventCategory );
            analyticsProvider.SendEvent( e );
        }
    }
}
