/*
 * Runs purchases through the Prime31 IAP wrapper as consumable products and turns its completion
 * callback into a purchase result. Product data is requested right after initialization, and the
 * received dictionary needs no extra handling here. Each step also sends a Native analytics event.
 * Any failure other than a cancel adds an error event that carries the parsed error code.
 */
using System;
using System.Collections.Generic;

using Zaltanix.Core.Analytics;

using Prime31;

namespace zaltanix.inapp
{
    public class NativeInAppSystemAppStore : NativeInAppSystemPrime31
    {
        private string _sku;

        public override void Initialize()
        {
            base.Initialize();

            RequestInAppsData();
        }

        protected override void DoPurchase( string sku )
        {
            // The Prime31 completion callback does not carry the sku, so it is kept here for the
            // analytics sent from OnPurchaseCompleted.
            _sku = sku;
            lastPurchaseResult = PURCHASE_RESULT.IN_PROCESS;

            SendNativeInAppStartedAnalytic( sku );
            IAP.purchaseConsumableProduct( sku, OnPurchaseCompleted );
        }

        private void OnPurchaseCompleted( bool didSucceed, string error )
        {
            // Enum.TryParse accepts a member name or a number. "PaymentCancelled" or "2" gives a
            // cancel. "7" gives NetworkConnectionFailed, which becomes an ERROR that the base
            // class may retry. An unparsable string leaves code as Unknown, which is also an
            // ERROR.
            EError code;
            if( didSucceed )
            {
                SendNativeInAppSuccessAnalytic( _sku );
                lastPurchaseResult = PURCHASE_RESULT.SUCCESS;
            }
            else if( Enum.TryParse( error, out code ) && code == EError.PaymentCancelled )
            {
                SendNativeInAppCanceledAnalytic( _sku );
                lastPurchaseResult = PURCHASE_RESULT.CANCEL;
            }
            else
            {
                SendNativeInAppFailedAnalytic( _sku );
                SendNativeInAppErrorAnalytic( _sku, code );
                lastPurchaseResult = PURCHASE_RESULT.ERROR;
            }
        }

        protected override void OnInAppsDataReceived( Dictionary< string, NativeInApp > products )
        {
        }

        /// <summary>
        /// The numeric values match the error strings parsed in OnPurchaseCompleted, so changing
        /// them changes which errors count as a cancel.
        /// </summary>
        public enum EError
        {
            Unknown = 0,
            ClientInvalid = 1,
            PaymentCancelled = 2,
            PaymentInvalid = 3,
            PaymentNotAllowed = 4,
            ProductNotAvailable = 5,
            PermissionDenied = 6,
            NetworkConnectionFailed = 7,
            PermissionRevoked = 8,
            LoginCancelled = -2
        }

        private void SendNativeInAppStartedAnalytic( string productId )
        {
            var designEventCategory = new[] { "InApps", "Native", "Started" };
            var e = new DesignEvent( productId, null, designEventCategory );
            analyticsProvider.SendEvent( e );
        }

        private void SendNativeInAppSuccessAnalytic( string productId )
        {
            var designEventCategory = new[] { "InApps", "Native", "Success" };
            var e = new DesignEvent( productId, null, designEventCategory );
            analyticsProvider.SendEvent( e );
        }

        private void SendNativeInAppCanceledAnalytic( string productId )
        {
            var designEventCategory = new[] { "InApps", "Native", "Canceled" };
            var e = new DesignEvent( productId, null, designEventCategory );
            analyticsProvider.SendEvent( e );
        }

        private void SendNativeInAppFailedAnalytic( string productId )
        {
            var designEventCategory = new[] { "InApps", "Native", "Failed" };
            var e = new DesignEvent( productId, null, designEventCategory );
            analyticsProvider.SendEvent( e );
        }

        /// <summary>
        /// Both the event id and the message embed the sku. The error is written by name, or as a
        /// number when it is not a defined member.
        /// </summary>
        private void SendNativeInAppErrorAnalytic( string sku, EError error )
        {
            var message = string.Format( "Failed to purchase {0} with error: {1}", _sku, error );
            var e = new ErrorEvent( "FAILED_INAPP_" + sku, ErrorEvent.ESeverity.Error, "Failed to purchase InApp " + sku + " with the following error.\n " + message );
            analyticsProvider.SendEvent( e );
        }
    }
}
