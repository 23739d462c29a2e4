/*
 * Badge counting the characters that can level up now: below max level, with the local player
 * holding at least the fragments they need. It shows the count, hides at zero, and punches its
 * scale when animated and the number changed.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Game;
using Zaltanix.Zombies.Model.Characters;
using Zenject;

namespace Zaltanix.Zombies.UI.Widgets.Notifications
{
    public class NotificationCounterWidget : MonoBehaviour
    {
        public GameObject container;
        public TextMeshProUGUI counterLabel;

        [Inject] private IWarehouse<zaltanix.core.model.character.Character> _characters;
        /// <summary>
        /// Bound by the "localplayer" id, so item quantities come from the local player's model.
        /// </summary>
        [Inject(Id = "localplayer")] private GameDynamicModel _gameDynamicModel;

        public void Refresh(bool animated)
        {
            int count = 0;
            foreach (var entry in _characters)
            {
                // Warehouse entries of other types are skipped by the type pattern.
                if (entry is Character character && character.Level < character.MaxLevel
                    && _gameDynamicModel.GetItemQuantity(character.LevelUpItem) >= character.FragmentsRequired)
                    count++;
            }

            // The label's current text stands in for the previous count; e.g. label "2" with a new
            // count of 3 counts as a change.
            bool changed = counterLabel.text != count.ToString();
            container.SetActive(count > 0);
            counterLabel.text = count.ToString();
            // Animates only on an increase or decrease to a non-zero count, never when the badge
            // is hidden.
            if (animated && changed && count > 0)
                container.transform.DOPunchScale(Vector3.one * 0.2f, 0.3f);
        }
    }
}
