/*
 * Purchases complete at once as successes, with an empty receipt and signature and the
 * test-account flag set. As a result, the base class reports the outcome and calls the callback
 * during Purchase itself.
 */
using CodeStage.AntiCheat.ObscuredTypes;

namespace zaltanix.inapp
{
    public class NativeInAppSystemOther : NativeInAppSystem
    {
        protected override void DoPurchase( string productId )
        {
            lastPurchaseResult = PURCHASE_RESULT.IN_PROCESS;

            OnPurchaseFinished( true, string.Empty );
        }

        private void OnPurchaseFinished( bool isSuccess, string message )
        {
            receipt = string.Empty;
            signature = string.Empty;
            isTestAccount = true;

            if( isSuccess )
                lastPurchaseResult = PURCHASE_RESULT.SUCCESS;
            else
                lastPurchaseResult = PURCHASE_RESULT.ERROR;
        }
    }
}
