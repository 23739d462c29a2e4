// The app store behind the Prime31 stand-ins (billing, not rebuilt): it answers unpaid. Its catalogue is empty and a
// purchase fails; only a test's own call may change either.
using System.Collections.Generic;

namespace Prime31
{
    public static class Store
    {
        public static List<IAPProduct> catalogue = new List<IAPProduct>();
        public static bool paid;
        public static string failure = "Unable to buy item (response: 3:Billing Unavailable)";

        internal static void Reset()
        {
            catalogue = new List<IAPProduct>();
            paid = false;
            failure = "Unable to buy item (response: 3:Billing Unavailable)";
            GoogleIABManager.Reset();
            EtceteraAndroid.Reset();
            EtceteraAndroidManager.Reset();
        }
    }
}
