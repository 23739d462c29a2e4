/*
 * Callback signature that receives the outcome of a purchase as a PURCHASE_RESULT.
 */
namespace zaltanix.inapp
{
    public delegate void OnPurchase( PURCHASE_RESULT result );
}
