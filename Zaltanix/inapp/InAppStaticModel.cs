/*
 * In-app product template: id, store SKU, a pseudoprice and three resource strings.
 */
namespace zaltanix.inapp
{
    public class InAppStaticModel
    {
        public string id;
        public string sku;
        public float pseudoprice;
        public string resource1;
        public string resource2;
        public string resource3;
    }
}
