/*
 * Outcomes a purchase can report: success, error, cancellation, or still in progress.
 */
namespace zaltanix.inapp
{
    public enum PURCHASE_RESULT
    {
        SUCCESS,
        ERROR,
        CANCEL,
        IN_PROCESS
    }
}
