/*
 * Forwards refresh requests to the button's notification counter widget, animated by default.
 */
using BehaviorDesigner.Runtime.Tasks;
using Zaltanix.Zombies.UI.Widgets.Notifications;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Zombies.UI.Widgets.Buttons
{

    [RequiredComponent(typeof(Button))]
    public class SquadMenuButton : MonoBehaviour
    {
        [SerializeField]
        private NotificationCounterWidget _notificationCounterWidget;

        public void Refresh(bool animated = true)
        {
            _notificationCounterWidget.Refresh(animated);
        }
    }
}
