// Stand-in for Prime31's EtceteraAndroid (native Android dialogs plugin, a device feature, not rebuilt): an alert is
// only remembered and logged; nobody taps it unless a test calls EtceteraAndroidManager.TapAlertButton.
using UnityEngine;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        public static string shownAlertButton { get; private set; }

        public static void showAlert(string title, string message, string positiveButton)
        {
            shownAlertButton = positiveButton;
            Debug.Log("EtceteraAndroid alert: " + title + " - " + message + " [" + positiveButton + "]");
        }

        internal static void Reset() => shownAlertButton = null;
    }
}
