/*
 * Reacts to login errors for as long as the component lives, while DoStart itself completes at
 * once. For any error other than a required client update, it sends a LOGIN_FAIL error event to
 * analytics and shows a native Android alert with localized texts. Clicking the alert's button
 * restarts the game through the restart manager. The bus subscription is made on injection and
 * removed in OnDestroy, together with the alert click handler.
 */
using UnityEngine;
using Zenject; 
using zaltanix;
using zaltanix.taskmanager;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Prime31;
using zaltanix.kernel;
using Zaltanix.Core.Analytics;

namespace Zaltanix.Zombies.Tasks
{
    public class TaskShowLoginErrorAlert : Task
    {
        [Inject]
        private IMessageBusGlobalSubscriber _messageBus;
        [Inject]
        private RestartManager _restartManager;
        [Inject]
        private IAnalyticsProvider _analyticsProvider;

        /// <summary>
        /// Runs on injection. Besides subscribing, it sets a 60 fps target and keeps the screen
        /// from sleeping.
        /// </summary>
        [Inject]
        private void OnInject()
        {
            Application.targetFrameRate = 60;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            _messageBus.Subscribe<LoginErrorEvent>(OnLoginError);
        }

        /// <summary>
        /// Removes the alert handler as well, in case an alert was still open when the component is
        /// destroyed.
        /// </summary>
        private void OnDestroy()
        {
            _messageBus.UnSubscribe<LoginErrorEvent>(OnLoginError);
            EtceteraAndroidManager.alertButtonClickedEvent -= OnLoginErrorAlertClick;
        }

        protected override void DoStart()
        {
            Complete();
        }

        public void OnLoginError(IMessageBusEvent busEvent)
        {
            LoginErrorEvent e = (LoginErrorEvent)busEvent;
            // The update-required code gets no analytics event or alert here;
            // TaskShowForceUpdateMenu reacts to that code.
            if (e.errorCode != ErrorCodes.ClientVersionRequireUpdate)
            {
                // Code 4 is reported with Warn severity and every other code with Error. The
                // message text carries the code either way.
                if (e.errorCode == 4)
                {
                    _analyticsProvider.SendEvent(new ErrorEvent("LOGIN_FAIL", ErrorEvent.ESeverity.Warn, "Failed to login with error " + e.errorCode));
                }
                else
                {
                    _analyticsProvider.SendEvent(new ErrorEvent("LOGIN_FAIL", ErrorEvent.ESeverity.Error, "Failed to login with error " + e.errorCode));
                }
                // Removing before adding keeps the handler attached only once, even if several
                // errors arrive before the alert is clicked.
                EtceteraAndroidManager.alertButtonClickedEvent -= OnLoginErrorAlertClick;
                EtceteraAndroidManager.alertButtonClickedEvent += OnLoginErrorAlertClick;
                EtceteraAndroid.showAlert(
                    Language.Get("UI_LOGIN_ERROR_TITLE", "UI"),
                    Language.Get("UI_LOGIN_ERROR_DESCRIPTION", "UI"),
                    Language.Get("UI_LOGIN_ERROR_BUTTON", "UI")
                );
            }
        }

        public void OnLoginErrorAlertClick(string buttonText)
        {
            // The handler detaches itself first, so one click leads to one restart.
            EtceteraAndroidManager.alertButtonClickedEvent -= OnLoginErrorAlertClick;
            _restartManager.Restart();
        }

    }
}
