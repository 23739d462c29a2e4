// Stand-in for Prime31's GooglePurchase (Google Play billing plugin, not rebuilt): a purchase receipt.
namespace Prime31
{
    public class GooglePurchase
    {
        public string productId;
        public string orderId;
        public string originalJson;
        public string signature;
    }
}
