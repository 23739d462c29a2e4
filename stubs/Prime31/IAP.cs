// Stand-in for Prime31's IAP Combo (app-store plugin, billing, not rebuilt): asks the Store stand-in, which answers
// on a later frame, as a store does: the catalogue holds only what the store lists, and a purchase fails unless paid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
    public static class IAP
    {
        public static void init(string androidPublicKey)
        {
            if (Application.platform == RuntimePlatform.Android)
                EngineLoop.NextFrame(GoogleIABManager.RaiseBillingSupported);
        }

        public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
        {
            string[] wanted = (Application.platform == RuntimePlatform.Android ? androidSkus : iosProductIdentifiers) ?? new string[0];
            EngineLoop.NextFrame(() => completionHandler(Store.catalogue.Where(p => wanted.Contains(p.productId)).ToList()));
        }

        public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
        {
            EngineLoop.NextFrame(() => completionHandler(Store.paid, Store.paid ? string.Empty : Store.failure));
        }
    }
}
