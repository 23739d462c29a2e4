/*
 * Watches for login errors and shows the force-update menu when an error code says the client
 * needs an update. The subscription is made at injection and dropped on destroy, so it is live
 * before DoStart runs. At start the task completes unless that menu is already visible. In that
 * case this code does not complete it, and the sequence holds there.
 */
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.Utils.Injection;
using zaltanix;
using zaltanix.kernel;
using zaltanix.taskmanager;
using zaltanix.ui;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Tasks
{
    public class TaskShowForceUpdateMenu : Task
    {
        [Inject] private IMessageBusGlobalSubscriber _messageBus;

        public ForceUpdateMenu forceUpdateMenu;

        /// <summary>
        /// Zenject calls this after injecting fields, so _messageBus is set when Subscribe runs.
        /// </summary>
        [Inject]
        private void OnInject()
        {
            _messageBus.Subscribe<LoginErrorEvent>(OnForceUpdate);
        }

        /// <summary>
        /// Unity calls OnDestroy; unsubscribing stops the bus from calling into a destroyed
        /// component.
        /// </summary>
        private void OnDestroy()
        {
            _messageBus.UnSubscribe<LoginErrorEvent>(OnForceUpdate);
        }

        protected override void DoStart()
        {
            if (forceUpdateMenu.uiElement.isVisible)
            {
                return;
            }

            Complete();
        }

        public void OnForceUpdate(IMessageBusEvent busEvent)
        {
            // Login errors with any other code are ignored here.
            if (((LoginErrorEvent)busEvent).errorCode == ErrorCodes.ClientVersionRequireUpdate)
                forceUpdateMenu.Show(false);
        }

    }
}
