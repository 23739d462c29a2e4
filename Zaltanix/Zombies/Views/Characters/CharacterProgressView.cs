/*
 * Shows a character's fragment progress as a "have/required" label and a slider. The owned count
 * comes from the injected local player model. It is compared with the first level's requirement
 * for a template, or with the character's current requirement.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Game;
using Zaltanix.Zombies.Model.Characters;
using Zenject;

namespace Zaltanix.Zombies.Views.Characters
{
    public class CharacterProgressView : MonoBehaviour
    {
        public Slider progressBar;
        public TextMeshProUGUI progressLabel;

        [Inject(Id = "localplayer")] private GameDynamicModel _gameDynamicModel;

        public void ShowTemplate(CharacterStaticModel template)
        {
            // Index 0 is the first entry of the template's level-up quantities.
            RefreshProgress(_gameDynamicModel.GetItemQuantity(template.level_up_item), template.level_up_quantity[0]);
        }

        public void UpdateView(Character character)
        {
            RefreshProgress(_gameDynamicModel.GetItemQuantity(character.LevelUpItem), character.FragmentsRequired);
        }

        public void RefreshProgress(int fragments, int fragmentsRequired, bool animated = false, Action onComplete = null)
        {
            progressLabel.text = fragments.ToDotSeparated() + "/" + fragmentsRequired.ToDotSeparated();
            // The slider is clamped to 0..1 while the label keeps the raw numbers; e.g. 45 of 30
            // fills the bar and still reads 45/30.
            float value = Mathf.Clamp01((float)fragments / fragmentsRequired);
            if (!animated)
            {
                progressBar.value = value;
                // Without animation the callback runs at once, after the value is set.
                onComplete?.Invoke();
                return;
            }

            // With animation the slider tweens over 0.5 seconds through DOTween, and the callback
            // runs when the tween completes.
            progressBar.DOValue(value, 0.5f).OnComplete(() => onComplete?.Invoke());
        }
    }
}
