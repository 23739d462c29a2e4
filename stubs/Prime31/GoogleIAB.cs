// Stand-in for Prime31's GoogleIAB (Google Play billing plugin, not rebuilt): purchases go to the Store stand-in and
// their answer arrives through GoogleIABManager on a later frame.
using System.Text.RegularExpressions;
using UnityEngine;

namespace Prime31
{
    /// <summary>
    /// Nothing reaches Google Play: on the next frame Store.paid picks success or failure, and the
    /// signature is just the order id's hash in hex.
    /// </summary>
    public static class GoogleIAB
    {
        private static int _orders;

        public static void enableLogging(bool shouldEnable)
        {
            Debug.Log("GoogleIAB logging " + (shouldEnable ? "on" : "off"));
        }

        public static void purchaseProduct(string sku)
        {
            EngineLoop.NextFrame(() =>
            {
                if (Store.paid)
                {
                    string orderId = "GPA." + ++_orders;
                    GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase
                    {
                        productId = sku,
                        orderId = orderId,
                        originalJson = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + sku + "\"}",
                        signature = orderId.GetHashCode().ToString("X8")
                    });
                }
                else
                {
                    Match code = Regex.Match(Store.failure, @"response: (-?\d+)");
                    GoogleIABManager.RaisePurchaseFailed(Store.failure, code.Success ? int.Parse(code.Groups[1].Value) : 6);
                }
            });
        }

        public static void consumeProduct(string sku)
        {
            Debug.Log("GoogleIAB consume " + sku);
        }
    }
}
