/*
 * Shows a character's info panel: name, rarity, role, tip, description, portrait, skill, level
 * progress, stats and a pair of upgrade and get-more buttons. It works either for an owned
 * Character or for a bare CharacterStaticModel template. Callers set the callbacks and the model
 * before calling Show, which fills labels and then runs RefreshLevelProgress and RefreshStats. An
 * upgrade click checks resources, animates the progress bar and asks CharacterSystem for a
 * level-up. When the bar animation finishes, a DOTween sequence refreshes stats, the level label,
 * an effect and the buttons. Hide and HideNow kill that sequence and clear the model.
 */
using System;
using System.Dynamic;
using Zaltanix.Assets.Zaltanix.Zombies.Utils.Behaviours.Images;
using zaltanix.config.model;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Game;
using Zaltanix.Zombies.Controllers.Resources;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Locale;
using Zaltanix.Zombies.Model.Skills;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.Utils.Behaviours.Images;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Utils.Localization;
using Zaltanix.Zombies.Views.Characters;
using DoozyUI;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Object = System.Object;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class CharacterInfoWidget : MonoBehaviour
    {
        #region SERIALIZABLE_VARIABLES
        [SerializeField] 
        private DoozyUI.UIElement _uiElement;
        /// <summary>
        /// Each frame is initialized and then painted with the rarity colour on every Show call.
        /// </summary>
        [SerializeField]
        private ColorableImage[] colorableFrames;
        
        [SerializeField] 
        private TextMeshProUGUI _characterNameLabel;
        [SerializeField] 
        private TextMeshProUGUI _levelLabel;
        [SerializeField] 
        private GameObject _levelWidget;

        [SerializeField] 
        private TextMeshProUGUI _rarityLabel;
        [SerializeField] 
        private TextMeshProUGUI _roleLabel;
        [SerializeField] 
        private TextMeshProUGUI _gameTipLabel;
        /// <summary>
        /// Fighter stats write slots 0 to 3, so the array needs at least four entries; worker stats
        /// use slot 0 and disable every later slot.
        /// </summary>
        [SerializeField] 
        private SpecField[] _characterSpecFields;

        [SerializeField]
        private GameObject _skillWidget;
        [SerializeField] 
        private TextMeshProUGUI _skillNameLabel;
        [SerializeField] 
        private Image _skillIcon;
        [SerializeField] 
        private TextMeshProUGUI _skillDescriptionLabel;

        [SerializeField] 
        private TextMeshProUGUI _characterDescriptionLabel;

        [SerializeField] 
        private Button _getMoreButton;
        [SerializeField] 
        private PriceButton _upgradeButton;
        [SerializeField]
        private Image _upgradeResourcesImage;
        [SerializeField] 
        private TextMeshProUGUI _upgradeResourcesAmount;
        [SerializeField]
        private Color normalBackgroundColor;
        [SerializeField]
        private Color normalForegroundColor;
        [SerializeField] 
        private Color enoughtFragmentsColor;
        [SerializeField] 
        private Color maxColor;

        [SerializeField] 
        private Image _portrait;
        #endregion
        
        #region HEADERS
        /// <summary>
        /// Shows template or character progress, and also plays the upgrade fill animation whose
        /// completion starts the level-up sequence.
        /// </summary>
        [Header("Progress")] 
        public CharacterProgressView characterProgressView;
        #endregion
        
        #region DELEGATES
        public delegate void OnCharacterUpgrade();
        public delegate void OnGetMoreCharacters();
        #endregion

        
        #region PRIVATE_VARIABLES
        private OnGetMoreCharacters _getMoreCallback;
        private OnCharacterUpgrade _upgradeCharacterCallback;
        /// <summary>
        /// Kept so FreeResources can kill a level-up sequence that is still running when the widget
        /// is hidden.
        /// </summary>
        private Sequence _levelUpSequence;
        #endregion

        
        #region INJECTS
        [Inject] private IAssetProvider _assetProvider;
        [Inject] private zaltanix.ui.MenuProvider _menuProvider;
        [Inject] private IWarehouse<Zaltanix.Zombies.Model.Skills.Skill> _skillWarehouse;
        /// <summary>
        /// Read for the player's fragment count, through GetItemQuantity of the character's
        /// LevelUpItem.
        /// </summary>
        [Inject(Id = "localplayer")] private GameDynamicModel _gameDynamicModel;
        [Inject] private IconManager _iconManager;
        [Inject] private CharacterSystem _characterSystem;
        [Inject] private ResourcesController _resourcesController;
        [Inject] private OneShotFXSystem _oneShotFxSystem;
        #endregion

        #region PUBLIC_PROPERTIES
        /// <summary>
        /// Null means only the template is on show: no level label, no upgrade, and stats come from
        /// the template's first level.
        /// </summary>
        public Character Character { get; private set; }
        public CharacterStaticModel CharacterStaticModel { get; private set; }
        #endregion

        #region INITIALIZERS
        public void SetGetMoreFragmentsCallback(OnGetMoreCharacters getMoreCallback) {
            _getMoreCallback = getMoreCallback;
        }

        public void SetUpgradeCharacterCallback(OnCharacterUpgrade upgradeCharacterCallback)
        {
            _upgradeCharacterCallback = upgradeCharacterCallback;
        }

        /// <summary>
        /// A null character also clears the static model, so for a template call SetCharacter(null)
        /// first and SetCharacterStaticModel afterwards; the reverse order wipes the template.
        /// </summary>
        public void SetCharacter(Character character) {
            Character = character;

            if (character != null)
            {
                SetCharacterStaticModel(Character.Template);
            }
            else
            {
                SetCharacterStaticModel(null);
            }
        }
        
        public void SetCharacterStaticModel(CharacterStaticModel characterStaticModel) {
            CharacterStaticModel = characterStaticModel;
        }
        #endregion


        #region PUBLIC_METHODS
        /// <summary>
        /// Requires a non-null CharacterStaticModel; Character may be null.
        /// </summary>
        public void Show()
        {
            _uiElement.Show(false);
            
            // Rarity is cast to the enum before concatenation, so the rarity key is built from the
            // ERarity member name.
            Character.ERarity rarity = (Character.ERarity) CharacterStaticModel.rarity;
            
            _characterNameLabel.text = LocalizationSystem.Localize(CharacterStaticModel.name, LocalizationSystem.ECategory.Characters);
            _rarityLabel.text = LocalizationSystem.Localize("CH_RARITY_" + rarity, LocalizationSystem.ECategory.Characters);
            _roleLabel.text = LocalizationSystem.Localize("CH_ROLE_" + CharacterStaticModel.role, LocalizationSystem.ECategory.Characters);
            _gameTipLabel.text = LocalizationSystem.Localize(CharacterStaticModel.game_tip, LocalizationSystem.ECategory.Characters);
            _characterDescriptionLabel.text = LocalizationSystem.Localize(CharacterStaticModel.description, LocalizationSystem.ECategory.Characters);
            // The portrait sprite is looked up by name under the "Characters/" resource folder.
            _portrait.sprite = _assetProvider.ProvideResourceByName<Sprite>("Characters/" + CharacterStaticModel.portrait);

            Zaltanix.Zombies.Model.Skills.Skill skill = null;
            // An empty skill key skips the lookup, and a key the warehouse cannot find also leaves
            // skill null, so both cases hide the skill widget.
            if (!string.IsNullOrEmpty(CharacterStaticModel.skill)) {
                skill = _skillWarehouse.Find(CharacterStaticModel.skill);
            }

            if (skill != null) {
                _skillWidget.SetActive(true);
                
                _skillNameLabel.text = LocalizationSystem.Localize(skill.NameKey, LocalizationSystem.ECategory.Skills);
                _skillDescriptionLabel.text = LocalizationSystem.Localize(skill.DescriptionKey, LocalizationSystem.ECategory.Skills);
                _skillIcon.sprite = _iconManager.Get(skill.Id);
            } else {
                _skillWidget.SetActive(false);
            }
            
            // Runs before the stats, because it decides which buttons are visible for the
            // character's current level.
            RefreshLevelProgress();
            
            Color rarityColor = Character.GetRarityColor(rarity);
            for (int i = 0; i < colorableFrames.Length; ++i)
            {
                colorableFrames[i].Initialize();
                colorableFrames[i].Paint(rarityColor);
            }

            _rarityLabel.color = rarityColor;
            _skillDescriptionLabel.color = rarityColor;
            
            // With the default baseValues of false, an owned character shows current values next
            // to next-level values.
            RefreshStats();
        }
        
        /// <summary>
        /// Starts from the default of upgrade hidden and get-more shown, then overrides it. Below
        /// max level with enough fragments, only upgrade shows. At max level, neither button shows.
        /// Otherwise get-more stays.
        /// </summary>
        private void RefreshLevelProgress()
        {
            _upgradeButton.gameObject.SetActive(false);
            _getMoreButton.gameObject.SetActive(true);
            
            if (Character == null)
            {
                _levelWidget.gameObject.SetActive(false);
                
                characterProgressView.ShowTemplate(CharacterStaticModel);
            }
            else
            {
                _levelWidget.gameObject.SetActive(true);
                
                // Level is zero-based on display: Level 0 shows "1".
                _levelLabel.text = (Character.Level + 1).ToString();

                characterProgressView.UpdateView(Character);
                
                if (Character.MaxLevel > Character.Level)
                {
                    int userFragments = _gameDynamicModel.GetItemQuantity(Character.LevelUpItem);
                    // Example: 30 fragments owned against 25 required shows the upgrade button
                    // priced at ResourcesRequired; 20 owned keeps get-more instead.
                    if (userFragments >= Character.FragmentsRequired)
                    {
                        _upgradeButton.gameObject.SetActive(true);
                        _getMoreButton.gameObject.SetActive(false);
                        _upgradeButton.priceLabel.text = Character.ResourcesRequired.ToDotSeparated("N0");
                        _upgradeButton.icon.sprite = _iconManager.Get(Character.ResourcesTypeRequired);
                    }
                } 
                else
                {
                    _upgradeButton.gameObject.SetActive(false);
                    _getMoreButton.gameObject.SetActive(false);
                }
            }
        }
        
        /// <summary>
        /// Picks the stat layout by role; any other role fails a debug assertion and leaves the
        /// spec fields as they were.
        /// </summary>
        private void RefreshStats(bool baseValues = false, bool animated = false)
        {
            switch ((CharacterStaticModel.ERole) CharacterStaticModel.role)
            {
                case CharacterStaticModel.ERole.Fighter:
                    RefreshFighterStats(baseValues, animated);
                    break;
                case CharacterStaticModel.ERole.Worker:
                    RefreshWorkerStats(baseValues, animated);
                    break;
                default:
                    Debug.Assert(false, "CharacterInfoWidget isn't defined for the character role " + CharacterStaticModel.role);
                    break;
            }
        }

        private void RefreshFighterStats(bool baseValues = false, bool animated = false)
        {
            Sprite hpIcon = _iconManager.Get("life");
            Sprite damageIcon = _iconManager.Get("damage");
            Sprite dpsIcon = _iconManager.Get("damage_second");
            Sprite attackDurationIcon = _iconManager.Get("attack_speed");
            
            // Fill stats with late data (if available)
            if (Character != null)
            {
                // baseValues shows single current values; otherwise each slot pairs the current
                // value with the value at Level + 1 for comparison.
                if (baseValues)
                {
                    EnableSpecField(0, "AT_HP", hpIcon, "AT_HP_VALUE", Character.HealthPointsCapacity, animated);
                    EnableSpecField(1, "AT_DAMAGE", damageIcon, "AT_DAMAGE_VALUE", Character.DamageAmount, animated);
                    EnableSpecField(2, "AT_DPS", dpsIcon, "AT_DPS_VALUE", Character.Dps, animated);
                    EnableSpecField(3, "AT_ATTACK_DURATION", attackDurationIcon, "AT_ATTACK_DURATION_VALUE", Character.AttackDuration, animated);
                }
                else
                {
                    int newLevel = Character.Level + 1;
                    int newHealthPoints = Character.GetHealthPointsCapacity(newLevel);
                    int newDamageAmount = Character.GetDamageAmount(newLevel);
                    float newDps = Character.GetDps(newLevel);
                    float newAttackDuration = Character.GetAttackDuration(newLevel);
                    
                    EnableSpecField(0, "AT_HP", hpIcon, "AT_HP_VALUE", Character.HealthPointsCapacity, newHealthPoints, animated);
                    EnableSpecField(1, "AT_DAMAGE", damageIcon, "AT_DAMAGE_VALUE", Character.DamageAmount, newDamageAmount, animated);
                    EnableSpecField(2, "AT_DPS", dpsIcon, "AT_DPS_VALUE", Character.Dps, newDps, animated);
                    EnableSpecField(3, "AT_ATTACK_DURATION", attackDurationIcon, "AT_ATTACK_DURATION_VALUE", Character.AttackDuration, newAttackDuration, animated);
                }
            }
            else
            {
                // A template has no level, so the first entry of each per-level array is used.
                EnableSpecField(0, "AT_HP", hpIcon, "AT_HP_VALUE", CharacterStaticModel.HP[0], animated);
                EnableSpecField(1, "AT_DAMAGE", damageIcon, "AT_DAMAGE_VALUE", CharacterStaticModel.Damage[0], animated);
                // DPS is damage divided by attack speed: Damage[0] = 10 and AttackSpeed[0] = 0.5
                // gives 20. A zero AttackSpeed[0] yields an infinite float rather than an
                // exception.
                float dps = CharacterStaticModel.Damage[0] * (1.0f / CharacterStaticModel.AttackSpeed[0]);
                EnableSpecField(2, "AT_DPS", dpsIcon, "AT_DPS_VALUE", dps, animated);
                EnableSpecField(3, "AT_ATTACK_DURATION", attackDurationIcon, "AT_ATTACK_DURATION_VALUE", CharacterStaticModel.AttackSpeed[0], animated);
            }
        }
        
        private void RefreshWorkerStats(bool baseValues = false, bool animated = false)
        {
            Sprite productionBoostIcon = _iconManager.Get("materials");
            
            if (Character != null)
            {
                int newLevel = Character.Level + 1;
                // Factors are scaled to percent, so 0.15 shows as 15. With baseValues the next
                // value equals the current one.
                float currentProductionBoostFactor = baseValues ? Character.ProductionBoostFactor * 100.0f : Character.GetProductionBoostFactor(newLevel) * 100.0f;
                EnableSpecField(0, "AT_PRODUCTION_BOOST", productionBoostIcon, "AT_PRODUCTION_BOOST_VALUE", Character.ProductionBoostFactor * 100.0f,
                    currentProductionBoostFactor, animated);
            }
            else
            {
                EnableSpecField(0, "AT_PRODUCTION_BOOST", productionBoostIcon, "AT_PRODUCTION_BOOST_VALUE", CharacterStaticModel.production_boost_factor[0] * 100.0f, animated);
            }

            // Only slot 0 is used by workers, so slots 1 onward are hidden in case an earlier
            // fighter display filled them.
            for (int i = 1; i < _characterSpecFields.Length; i++)
            {
                _characterSpecFields[i].Disable();
            }
        }

        /// <summary>
        /// Reads Character.Level and MaxLevel, so it works only with a non-null Character; every
        /// call in this class sits inside a Character != null branch.
        /// </summary>
        private void EnableSpecField(int specIndex, string nameKey, Sprite iconSprite, string valueFormatKey, float value, float nextValue, bool animated = false)
        {
            SpecField specField = _characterSpecFields[specIndex];
            specField.Enable(nameKey, iconSprite, valueFormatKey, value, nextValue, Character.Level, Character.MaxLevel, animated);
        }
        
        /// <summary>
        /// Does not touch Character, which lets the template path use it.
        /// </summary>
        private void EnableSpecField(int specIndex, string nameKey, Sprite iconSprite, string valueFormatKey, float value, bool animated = false)
        {
            SpecField specField = _characterSpecFields[specIndex];
            specField.Enable(nameKey, iconSprite, valueFormatKey, value, animated);
        }

        /// <summary>
        /// Killing the sequence stops its callbacks from running after Character is cleared below.
        /// The get-more callback is cleared, while the upgrade callback stays set.
        /// </summary>
        private void FreeResources() {
            _levelUpSequence?.Kill();
            Character = null;
            CharacterStaticModel = null;
            _getMoreCallback = null;
        }

        /// <summary>
        /// Animated hide; HideNow passes true to hide at once.
        /// </summary>
        public void Hide() {
            FreeResources();
            _uiElement.Hide(false);
        }

        public void HideNow() {
            FreeResources();
            _uiElement.Hide(true);
        }

        /// <summary>
        /// Drops the portrait sprite once the out animation is over, so it is not cleared while
        /// still visible.
        /// </summary>
        public void OnOutAnimationFinish() {
            _portrait.sprite = null;
        }

        public void OnGetMoreButtonClick() {
            // A missing callback makes the click a no-op.
            if (_getMoreCallback != null) {
                _getMoreCallback();
            }
        }

        /// <summary>
        /// Captures the price before the check. The delegate handed to CheckResource sets the bar
        /// to full, animates it down to zero with OnLevelUpAnimationFinished as completion, and
        /// requests the level-up with OnUpgradeSuccess.
        /// </summary>
        public void OnUpgradeButtonClick()
        {
            string resourceType = Character.ResourcesTypeRequired;
            int amount = Character.ResourcesRequired;
            _resourcesController.CheckResource(resourceType, amount, delegate
            {
                characterProgressView.RefreshProgress(Character.FragmentsRequired, Character.FragmentsRequired);
                characterProgressView.RefreshProgress(0, Character.FragmentsRequired, true, OnLevelUpAnimationFinished);
                
                _characterSystem.LevelUp(Character.Id, OnUpgradeSuccess);
            });
        }

        /// <summary>
        /// Calls the upgrade callback without a null check, so SetUpgradeCharacterCallback must
        /// have been called before an upgrade.
        /// </summary>
        public void OnUpgradeSuccess()
        {
            _upgradeCharacterCallback();
        }

        /// <summary>
        /// Same zero-based display as RefreshLevelProgress: Level + 1.
        /// </summary>
        public void RefreshLevel()
        {
            _levelLabel.text = (Character.Level + 1).ToString();
        }

        private void OnLevelUpAnimationFinished()
        {
            // The widget may have been hidden while the bar animated, which clears Character.
            if (Character == null)
            {
                return;
            }

            // Timeline: at 0 s the base stats animate in; at 1 s the level label updates and the
            // effect plays at the portrait; at 2 s the stats and buttons are recomputed.
            Sequence levelUpSequence = _levelUpSequence = DOTween.Sequence();
            
            levelUpSequence.AppendCallback(() =>
            {
                RefreshStats(true, true);
            });
            
            levelUpSequence.AppendInterval(1.0f);
            
            levelUpSequence.AppendCallback(RefreshLevel);

            levelUpSequence.AppendCallback(() =>
            {
                _oneShotFxSystem.Play("FX_CharacterLevelUp", _portrait.transform.position);
            });
            
            levelUpSequence.AppendInterval(1.0f);
            
            levelUpSequence.AppendCallback(() =>
            {
                // With Level equal to MaxLevel, or fewer fragments than required, only base stats
                // show. Get-more reappears only below max, and upgrade hides.
                bool isMaxLevel = Character.MaxLevel <= Character.Level;
                bool cannotLevelUp = isMaxLevel || _gameDynamicModel.GetItemQuantity(Character.LevelUpItem) < Character.FragmentsRequired;
                
                RefreshStats(cannotLevelUp);
                
                if (cannotLevelUp)
                {
                    _upgradeButton.gameObject.SetActive(false);
                    _getMoreButton.gameObject.SetActive(!isMaxLevel);
                }
                else
                {
                    // The upgrade button stays visible, and only its price is refreshed for the
                    // new level.
                    _upgradeButton.priceLabel.text = Character.ResourcesRequired.ToDotSeparated("N0");
                }
            });
            
            levelUpSequence.Play();
        }
        #endregion
        
    }
}
