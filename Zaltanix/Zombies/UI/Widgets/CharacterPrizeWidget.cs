/*
 * Shows a gacha prize of character fragments. SetGachaPrize must be called before the menu is
 * shown. ShowMenu treats the prize's json field as an item id and finds the character whose
 * level-up item it is. It fills the name, rarity, quantity and portrait, and fades the background
 * to the color set for that rarity. It then animates a progress bar and a counting label, with a
 * sound, from the previous fragment count to the new one. HideMenu force-completes every tween and
 * resets the background to white.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Zaltanix.Zombies.UI.Menus;
using zaltanix.coreserver.calls.gachas;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Game;
using zaltanix.core.model.character;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using DG.Tweening;
using Zaltanix.Zombies.Utils.Localization;
using Zaltanix.Core.Game.Audio;
using Character = Zaltanix.Zombies.Model.Characters.Character;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class CharacterPrizeWidget : Menu
    {
        [Header("Parameters")]
        public Color commonColor;
        public Color rareColor;
        public Color epicColor;
        public Color legendaryColor;

        /// <summary>
        /// Seconds to wait before the progress bar starts to move.
        /// </summary>
        [Range(0.0f, 2.0f)]
        public float delayProgressBar;

        /// <summary>
        /// Seconds to wait before the fragment counter starts counting.
        /// </summary>
        [Range(0.0f, 2.0f)]
        public float delayFragments;

        [Header("References")]
        public TextMeshProUGUI _nameLabel;
        public TextMeshProUGUI _rarityLabel;
        public TextMeshProUGUI _quantityLabel;
        public Image _portrait;
        public Slider progressBar;
        public TextMeshProUGUI currentFragmentsLabel;
        public TextMeshProUGUI maxFragmentsLabel;
        public Image backgroundImage;
        public DoozyUI.UIElement levelUpMessage;
        public DoozyUI.UIElement unlockedMessage;

        [Inject]
        private GameStaticModel _gameStaticModel;

        [Inject(Id = "localplayer")]
        private GameDynamicModel _gameDynamicModel;

        [Inject]
        private IWarehouse<zaltanix.core.model.character.Character> _characterWarehouse;

        [Inject]
        private IAssetProvider _assetProvider;

        [Inject]
        private IconManager _iconManager;

        private GachaPrizesModel _prize;

        private Sequence _backgroundSequence;
        private Sequence _progressBarSequence;
        private Sequence _currentFragmentsSequence;
        private Sequence _maxFragmentsSequence;

        #region Public methods

        public void SetGachaPrize(GachaPrizesModel prize)
        {
            _prize = prize;
        }
        #endregion

        #region Base methods
        protected override void ShowMenu()
        {
            gameObject.SetActive(true);
            // Both messages are hidden at once, so they start out invisible on each show.
            unlockedMessage.Hide(instant: true);
            levelUpMessage.Hide(instant: true);

            var itemId = _prize.json;
            CharacterStaticModel characterSM = null;

            foreach (var item in _gameStaticModel.characters)
            {
                characterSM = item.Value;

                // Stops at the character whose level-up item id equals the prize's item id.
                if (characterSM.level_up_item == itemId)
                {
                    break;
                }
            }

            _nameLabel.text = characterSM.name.Localize(LocalizationSystem.ECategory.Characters);

            var rarity = (Character.ERarity)characterSM.rarity;
            // The rarity label's color comes from Character.GetRarityColor, while the background
            // uses the inspector colors chosen below.
            var rarityColor = Character.GetRarityColor(rarity);
            _rarityLabel.color = rarityColor;

            // Builds a key such as "CH_RARITY_Epic" from the enum name and inserts its localized
            // text into the UI rarity format string.
            var rarityText =  $"CH_RARITY_{rarity}".Localize(LocalizationSystem.ECategory.Characters);
            _rarityLabel.text =  string.Format("UI_CHARACTER_PRIZE_WIDGET_RARITY".Localize(LocalizationSystem.ECategory.UI), rarityText);

            _quantityLabel.text = "x" + _prize.value.ToDotSeparated("N0");
            _portrait.sprite = _iconManager.Get(characterSM.id);

            CharacterDynamicModel modelToUpgrade = null;

            // Picks the first owned character built from this template; if the player owns none,
            // modelToUpgrade stays null.
            foreach (var id in _gameDynamicModel.Characters)
            {
                var character = _gameDynamicModel.GetCharacter(id);

                if (character.templateId != characterSM.id)
                {
                    continue;
                }

                modelToUpgrade = character;
                break;
            }

            _backgroundSequence = DOTween.Sequence();
            Color endColor;
            switch (rarity)
            {
                case (Character.ERarity.Common):
                    endColor = commonColor;
                break;

                case (Character.ERarity.Rare):
                    endColor = rareColor;
                break;

                case (Character.ERarity.Epic):
                    endColor = epicColor;
                    break;

                case (Character.ERarity.Legendary):
                    endColor = legendaryColor;
                break;

                default:
                    endColor = Color.white;
                    break;
            }
            _backgroundSequence.Append(backgroundImage.DOColor(endColor, 0.2f));
            _backgroundSequence.Play();

            Character character_prev = null;

            if (modelToUpgrade != null)
            {
                character_prev = _characterWarehouse.Find(modelToUpgrade.id) as Character;
            }

            int fragmentsInitial;
            int fragmentsCurrent;
            int fragmentsRequired;
            int levelOld;
            int levelNew;

            // For an unowned character, the target is the first level's fragment requirement and
            // the new count is the prize value. For an owned one, the new count is the inventory
            // quantity of the level-up item and the target comes from the warehouse character.
            if (modelToUpgrade == null)
            {
                fragmentsInitial = _prize.previous_value;
                fragmentsCurrent = _prize.value;
                fragmentsRequired = characterSM.level_up_quantity[0];
                levelOld = _prize.character_previous_level;
                levelNew = 0;
            }
            else
            {
                fragmentsInitial = _prize.previous_value;
                fragmentsCurrent = _gameDynamicModel.GetItemQuantity(characterSM.level_up_item);
                fragmentsRequired = character_prev.FragmentsRequired;
                levelOld = _prize.character_previous_level;
                levelNew = modelToUpgrade.level;
            }
            Debug.Log($"Fragments for character ({levelOld}->{levelNew} ) {characterSM.id}. Current: {fragmentsInitial} New: {fragmentsCurrent} ToNextLevel: {fragmentsRequired}");

            currentFragmentsLabel.text = fragmentsInitial.ToDotSeparated("N0");
            maxFragmentsLabel.text = fragmentsRequired.ToDotSeparated("N0");
            // The float cast avoids integer division. With 5 previous fragments, 15 new ones and
            // 20 required, the bar starts at 0.25 and tweens to 0.75 over one second.
            progressBar.value = (float)fragmentsInitial / fragmentsRequired;

            var progressBarEndValue = (float)fragmentsCurrent / fragmentsRequired;
            var current = fragmentsInitial;

            _progressBarSequence = DOTween.Sequence();
            _progressBarSequence.AppendInterval(delayProgressBar);
            _progressBarSequence.Append(progressBar.DOValue(progressBarEndValue, 1.0f));
            _progressBarSequence.Play();

            _currentFragmentsSequence = DOTween.Sequence();
            _currentFragmentsSequence.AppendInterval(delayFragments);
            // Tweens an integer from the previous to the new fragment count over one second and
            // updates the label on each step.
            _currentFragmentsSequence.Append(DOTween.To(() => current,
                x =>
                {
                    // The setter can receive the same integer on several frames, so the count
                    // sound plays only when the value actually changes.
                    var wasDifferent = current != x;
                    current = x;
                    currentFragmentsLabel.text = current.ToDotSeparated("N0");

                    if (wasDifferent)
                    {
                        var pitch = 1.0f;
                        audioSystem.Play("UI-CountPoints", AudioSystem.ECategory.UI2D, pitch, AudioSystem.EPlayMode.Synchronized, AudioSystem.EPriority.High);
                    }
                }, fragmentsCurrent, 1f));
            _currentFragmentsSequence.Play();
        }

        protected override void HideMenu()
        {
            // Passing true to Kill completes each tween, jumping it to its end value before it is
            // removed. The background color is then reset so the next show starts from white.
            backgroundImage.DOKill(true);
            backgroundImage.color = Color.white;

            _backgroundSequence?.Kill(true);
            _progressBarSequence?.Kill(true);
            _currentFragmentsSequence?.Kill(true);
            _maxFragmentsSequence?.Kill(true);
        }

        protected override void InitializeMenu()
        {
        }

        protected override void CleanMenu()
        {
        }
        #endregion
    }
}
