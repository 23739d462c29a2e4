// Stand-in for Prime31's EtceteraAndroidManager (native Android dialogs plugin, not rebuilt): the alert's button event.
using System;

namespace Prime31
{
    public static class EtceteraAndroidManager
    {
        public static event Action<string> alertButtonClickedEvent;

        public static void TapAlertButton()
        {
            string button = EtceteraAndroid.shownAlertButton;
            EtceteraAndroid.Reset();
            if (button != null)
                alertButtonClickedEvent?.Invoke(button);
        }

        internal static void Reset() => alertButtonClickedEvent = null;
    }
}
