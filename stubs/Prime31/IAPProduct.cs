// Stand-in for Prime31's IAPProduct (app-store plugin, billing, not rebuilt): one product of the store catalogue.
namespace Prime31
{
    public class IAPProduct
    {
        public string productId;
        public string title;
        public string description;
        public string price;
        public string currencySymbol;
        public string currencyCode;
        public float priceValue;
    }
}
