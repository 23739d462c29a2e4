/*
 * Product details for one SKU: title, description, display price text, currency symbol and code,
 * and a numeric price value. Every value is set once in the constructor, and the private setters
 * keep them read-only from outside.
 */
namespace zaltanix.inapp
{
    public class NativeInApp
    {
        public string sku { get; private set; }
        public string title { get; private set; }
        public string description { get; private set; }
        public string price { get; private set; }
        public string currencySymbol { get; private set; }
        public string currencyCode { get; private set; }
        public float priceValue { get; private set; }

        public NativeInApp( string sku, string title, string description, string price, string currencySymbol, string currencyCode, float priceValue )
        {
            this.sku = sku;
            this.title = title;
            this.description = description;
            this.price = price;
            this.currencySymbol = currencySymbol;
            this.currencyCode = currencyCode;
            this.priceValue = priceValue;
        }
    }
}
