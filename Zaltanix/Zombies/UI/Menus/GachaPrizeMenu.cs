/*
 * Plays the gacha opening sequence and registers what it awarded. ProcessGachas needs the prize
 * array from SetGachaPrizes, and it builds item, inventory, character and squad objects from the
 * dynamic model into the warehouses and the base camp. It also sends analytics tagged with Type
 * and Id. ShowMenu replaces the game cameras with the gacha cameras and starts a frame-driven
 * loop: Update starts one ShowPrize coroutine per prize, each waiting for a click, and after the
 * last prize it restores state, runs the end callback, then hides and cleans the menu. Update and
 * the coroutine coordinate through _isShowingPrizes, _isShowingSinglePrize, _currentPrizeIndex and
 * _click.
 */
using System.Collections;
using System.Collections.Generic;
using zaltanix.coreserver.calls.gachas;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Game;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Gachas;
using Zaltanix.Zombies.Model.Squads;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Utils.Localization;
using TMPro;
using UnityEngine;
using Zenject;
using zaltanix.kernel;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Utils.Pool;
using Zaltanix.Zombies.Controllers.Resources;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game.Audio;
using zaltanix.corebase.models;
using zaltanix.corebase;
using zaltanix.core.model.character;

namespace Zaltanix.Zombies.UI.Menus
{
    public class GachaPrizeMenu : Menu
    {
        [ Inject ] Kernel                               _kernel;
        [ Inject(Id = "localplayer") ] GameDynamicModel _gameDynamicModel;
        [ Inject(Id = "player") ] Faction                _playerFaction;
        [ Inject ] GameStaticModel                       _gameStaticModel;
        [ Inject ] IWarehouse<zaltanix.core.model.character.Character> _characterWarehouse;
        [ Inject ] IWarehouse<Item>                     _itemWarehouse;
        [ Inject ] IWarehouse<Inventory>                _inventoriesWarehouse;
        [ Inject ] IWarehouse<Squad>                    _squadWarehouse;
        [ Inject ] DiContainer                           _zenject;
        [ Inject ] BaseCampController                   _baseCampController;
        [ Inject(Id = "mainCamera")]    CameraBoxedZoom  _mainCamera;
        [ Inject(Id = "uiCamera")]      Camera           _uiCamera;
        [ Inject ] RestartManager                        _restartManager;
        [ Inject ] ResourcesController                   _resourcesController;
        [ Inject ] IAnalyticsProvider                    _analyticsProvider;

        /// <summary>
        /// Update runs this callback once, after the last prize; CleanMenu sets it to null, so it
        /// must be set again for every opening.
        /// </summary>
        public delegate void OnEnd();
        OnEnd   _endCallback;

        /// <summary>
        /// Pack45 has no animators of its own; ShowChest plays it with the pack20 chest and card.
        /// </summary>
        public enum EPack {PvP, PvE, Pack5, Pack10, Pack45}
        public EPack        Pack{get;set;}
        /// <summary>
        /// Type and Id are used only as fields of the resource analytics events sent in
        /// ProcessGachas.
        /// </summary>
        public string       Type{get;set;}
        public string       Id{get;set;}
        
        // References
        [ Header("References") ]
        public Animator pvpChestAnimator;
        public Animator pvpCardAnimator;
        public Animator pveChestAnimator;
        public Animator pveCardAnimator;
        public Animator pack5ChestAnimator;
        public Animator pack5CardAnimator;
        public Animator pack10ChestAnimator;
        public Animator pack10CardAnimator;
        public Animator pack20ChestAnimator;
        public Animator pack20CardAnimator;

        [ Header("References - Prizes") ]
        public CharacterPrizeWidget characterPrizeWidget;
        public ResourcePrizeWidget  resourcePrizeWidget;

        [ Header("Parameters") ]
        public float        delayBetweenDropAndShow;
        /// <summary>
        /// Seconds ShowPrize waits between the drop triggers and showing the prize widget.
        /// </summary>
        public float        delayBetweenDropAndReveal;

        // Internal vars
        Zaltanix.Zombies.Model.Gachas.GachaSpinStaticModel                 _gachaModel;
        zaltanix.coreserver.calls.gachas.GachaPrizesModel[]               _prizes;
        
        [ Header("Others") ]
        [ SerializeField ] TextMeshProUGUI                              _prizesLabel;
        [ SerializeField ] GameObject                                   _gachaUICamera;
        [ SerializeField ] GameObject                                   _gachaCamera;
        [ SerializeField ] GachaPrizeBackgroundMenu                     _gachaPrizeBackgroundMenu;
        [ SerializeField ] GameObject                                   _backgroundCamera;
        /// <summary>
        /// Set by ProcessGachas to the number of prizes, and used for the remaining-count label.
        /// </summary>
        int                                                             _prizesAmount;

        bool                                                            _isShowingPrizes;
        /// <summary>
        /// Starts at -1 in ShowPrizes, so the first increment in Update lands on index 0.
        /// </summary>
        int                                                             _currentPrizeIndex;

        bool                                                            _isShowingSinglePrize;
        float                                                           _timeSinceStart;
        /// <summary>
        /// Update sets this on a mouse press while a prize is on screen, and ShowPrize consumes it.
        /// </summary>
        bool                                                            _click;

        /// <summary>
        /// _chest and _card are assigned only in ShowChest; HideMenu reads both, so it relies on
        /// ShowMenu having run first.
        /// </summary>
        Animator                                                        _chest;
        Animator                                                        _card;

        public void SetGachaModel(Zaltanix.Zombies.Model.Gachas.GachaSpinStaticModel gachaModel)
        {
            _gachaModel = gachaModel;
        }

        public void SetGachaPrizes(zaltanix.coreserver.calls.gachas.GachaPrizesModel[] prizes)
        {
            _prizes = prizes;
        }

        public void SelectBox(string id)
        {
            // Only the last path segment names the box: "gachas/very_cool_box" gives
            // "very_cool_box" and therefore Pack10. An empty id gives an empty name and takes the
            // Pack5 default.
            string[] pathParts = id.Split("/".ToCharArray());
				
			string boxName = string.Empty;
			if (pathParts.Length > 0)
			{
				boxName = pathParts[pathParts.Length - 1];
			}
            switch(boxName)
            {
                case "cool_box": 
                    Pack = EPack.Pack5;
                    break;
                case "very_cool_box":
                    Pack = EPack.Pack10;
                    break;
                case "awesome_box":
                    Pack = EPack.Pack45;
                    break;
                // Box names not listed here fall back to Pack5.
                default:
                    Pack = EPack.Pack5;
                    break;
            }
        }
			
        public void ProcessGachas()
        {
            // Every entry in the array is counted, whatever it contains, so _prizesAmount equals
            // _prizes.Length.
            _prizesAmount = 0;
            foreach(zaltanix.coreserver.calls.gachas.GachaPrizesModel prize in _prizes)
            {
                _prizesAmount++;
                foreach(string itemId in prize.items_created)
                {
                    ItemDynamicModel dynamicModel = _gameDynamicModel.GetItem(itemId);

                    // Ids missing from the dynamic or static model are skipped without error; the
                    // prize still counts toward _prizesAmount.
                    if(dynamicModel == null)
                        continue;

                    ItemStaticModel staticModel = _gameStaticModel.GetItem(dynamicModel.templateId);

                    if(staticModel == null)
                        continue;

                    zaltanix.corebase.Item item = new zaltanix.corebase.Item(staticModel, dynamicModel);

                    // Each prize's items are registered before its characters, so they are already
                    // in _itemWarehouse when those characters' inventories are initialized with
                    // it.
                    _itemWarehouse.RegisterAndResolve(itemId, item);
                }

                foreach(string characterId in prize.characters_created)
                {
                    CharacterDynamicModel dynamicModel = _gameDynamicModel.GetCharacter(characterId);

                    if(dynamicModel == null)
                        continue;

                    CharacterStaticModel staticModel = _gameStaticModel.GetCharacter(dynamicModel.templateId);

                    if(staticModel == null)
                        continue;

                    // Inventories are built first because the Character constructor takes them; a
                    // repeated inventory id in one character's list would make Dictionary.Add
                    // throw.
                    Dictionary<string,zaltanix.corebase.Inventory> inventories = new Dictionary<string,zaltanix.corebase.Inventory>();

                    foreach(string inventoryId in dynamicModel.inventories)
                    {
                        zaltanix.corebase.InventoryDynamicModel inventoryDynamicModel = _gameDynamicModel.GetInventory(inventoryId);

                        if(inventoryDynamicModel == null)
                            continue;

                        zaltanix.corebase.InventoryStaticModel inventoryStaticModel = _gameStaticModel.GetInventory(inventoryDynamicModel.templateId);

                        if(inventoryStaticModel == null)
                            continue;

                        // The inventory is resolved through the DI container rather than
                        // constructed directly, then filled by Init with its static and dynamic
                        // models.
                        zaltanix.corebase.Inventory inventory = _zenject.Resolve<zaltanix.corebase.Inventory>();
                        inventory.Init(inventoryStaticModel, inventoryDynamicModel, _itemWarehouse, _gameDynamicModel);
                        _inventoriesWarehouse.RegisterAndResolve(inventoryId, inventory);
                        inventories.Add(inventoryId,inventory);
                    }

                    Zaltanix.Zombies.Model.Characters.Character character = new Zaltanix.Zombies.Model.Characters.Character(staticModel, dynamicModel, _gameStaticModel.GetLeveling(), inventories) 
                    {
                        Faction = _playerFaction
                    };

                    // After Register and ResolveReferences, the character is fetched back with
                    // Find, so the base camp receives whatever the warehouse holds under that id.
                    _characterWarehouse.Register(characterId, character);
                    _characterWarehouse.ResolveReferences(characterId);

                    character = _characterWarehouse.Find(characterId) as Zaltanix.Zombies.Model.Characters.Character;
                    _baseCampController.View.Model.Characters.Add(character);
                }
            }

            // Squads
            foreach(string squadname in _gameDynamicModel.Squads)
            {
                SquadDynamicModel data = _gameDynamicModel.GetSquad(squadname);
                
                Squad squad = _squadWarehouse.Find(squadname);

                // A squad is rebuilt from its dynamic data when the warehouse has none, or when
                // its character count differs from data.characterIds (for example 3 stored
                // characters against 4 ids). The old entry is unregistered so that the new Squad
                // replaces it.
                if(squad == null || squad.CharactersCount != data.characterIds.Length)
                {
                    squad = new Squad(data);
                    _squadWarehouse.Unregister(squadname);
                    _squadWarehouse.Register(squadname, squad);
                }

                // References are resolved for every squad, whether rebuilt or not; ResolvePending
                // runs once after all squads and the analytics are done.
                _squadWarehouse.ResolveReferences(squad);
            }

            foreach (zaltanix.coreserver.calls.gachas.GachaPrizesModel prize in _prizes)
            {
                // Only RESOURCE prizes produce an analytics event, one per prize, carrying
                // prize.value and prize.json.
                if (prize.Type == zaltanix.coreserver.gachas.GachaType.RESOURCE)
                {
                    _analyticsProvider.SendEvent(new ResourceEvent(ResourceEvent.EType.Prize, Type, Id, prize.value, prize.json));
                }
            }

            _squadWarehouse.ResolvePending();
            // Runs after the new characters were added to the base camp model, so the view works
            // on a model that already includes them.
            _baseCampController.View.FreeAllCharacters();
            _baseCampController.View.ShowAllCharacters();
        }

        protected override void InitializeMenu()
        {
            _gachaPrizeBackgroundMenu.Initialize();
            characterPrizeWidget.Initialize();
            resourcePrizeWidget.Initialize();

            characterPrizeWidget.Hide(true);
            resourcePrizeWidget.Hide(true);

            // Only the PvP chest and card start active; ShowChest selects the chest actually used
            // later.
            pvpChestAnimator.gameObject.SetActive(true);
            pvpCardAnimator.gameObject.SetActive(true);
        }

        protected override void CleanMenu()
        {
            _endCallback = null;
            _gachaPrizeBackgroundMenu.Clean();
        }

        protected override void ShowMenu()
        {
            // The main and UI cameras stay off for the whole sequence; HideMenu turns them back
            // on.
            _mainCamera.Camera.enabled = false;
            _uiCamera.enabled = false;

            characterPrizeWidget.Hide(true);
            resourcePrizeWidget.Hide(true);

            _gachaCamera.SetActive(true);
            _backgroundCamera.SetActive(true);
            _gachaUICamera.SetActive(true);

            _gachaPrizeBackgroundMenu.Show();
            ShowPrizes();
            // The inactivity check stays disabled until Update has finished the last prize.
            _restartManager.isInactivityCheckDisabled = true;
        }

        protected override void HideMenu()
        {
            _gachaPrizeBackgroundMenu.Hide();

            // All chests are reactivated, and the current chest's open particles and card effects
            // are cleared, before the game cameras return.
            pvpChestAnimator.gameObject.SetActive(true);
            pveChestAnimator.gameObject.SetActive(true);
            pack5ChestAnimator.gameObject.SetActive(true);
            pack10ChestAnimator.gameObject.SetActive(true);
            pack20ChestAnimator.gameObject.SetActive(true);

            GachaBoxEffects box = _chest.GetComponent<GachaBoxEffects>();
            GachaCardEffects card = _card.GetComponent<GachaCardEffects>();

            box.HideChestOpenParticles();
            card.HideCard();
            card.HideIdleParticles();

            _mainCamera.Camera.enabled = true;
            _uiCamera.enabled = true;
        }

        void ShowPrizes()
        {
            _isShowingPrizes = true;

            _currentPrizeIndex = -1;
            _timeSinceStart = 0.0f;

            // The label shows the full count before any prize drops (for example 5), and ShowPrize
            // then counts it down.
            _prizesLabel.text = _prizesAmount.ToString();

            ShowChest();
        }

        void ShowChest()
        {
            // Exactly one chest animator is left active; card animators are not toggled here.
            switch (Pack)
            {
                case EPack.PvP: 
                    _chest = pvpChestAnimator;
                    _card = pvpCardAnimator;
                    pvpChestAnimator.gameObject.SetActive(true);
                    pveChestAnimator.gameObject.SetActive(false);
                    pack5ChestAnimator.gameObject.SetActive(false);
                    pack10ChestAnimator.gameObject.SetActive(false);
                    pack20ChestAnimator.gameObject.SetActive(false);

                    break;
                case EPack.PvE: 
                    _chest = pveChestAnimator; 
                    _card = pveCardAnimator;
                    pvpChestAnimator.gameObject.SetActive(false);
                    pveChestAnimator.gameObject.SetActive(true);
                    pack5ChestAnimator.gameObject.SetActive(false);
                    pack10ChestAnimator.gameObject.SetActive(false);
                    pack20ChestAnimator.gameObject.SetActive(false);
                    
                    break;
				case EPack.Pack5: 
                    _chest = pack5ChestAnimator; 
                    _card = pack5CardAnimator;
                    pvpChestAnimator.gameObject.SetActive(false);
                    pveChestAnimator.gameObject.SetActive(false);
                    pack5ChestAnimator.gameObject.SetActive(true);
                    pack10ChestAnimator.gameObject.SetActive(false);
                    pack20ChestAnimator.gameObject.SetActive(false);

				    break;
				case EPack.Pack10: 
                    _chest = pack10ChestAnimator; 
                    _card = pack10CardAnimator;
                    pvpChestAnimator.gameObject.SetActive(false);
                    pveChestAnimator.gameObject.SetActive(false);
                    pack5ChestAnimator.gameObject.SetActive(false);
                    pack10ChestAnimator.gameObject.SetActive(true);
                    pack20ChestAnimator.gameObject.SetActive(false);

				    break;
				case EPack.Pack45: 
                    _chest = pack20ChestAnimator; 
                    _card = pack20CardAnimator;
                    pvpChestAnimator.gameObject.SetActive(false);
                    pveChestAnimator.gameObject.SetActive(false);
                    pack5ChestAnimator.gameObject.SetActive(false);
                    pack10ChestAnimator.gameObject.SetActive(false);
                    pack20ChestAnimator.gameObject.SetActive(true);

				    break;
            }

            // The chest's Show trigger fires once per opening; each prize then uses Drop on the
            // same chest.
            _chest.SetTrigger("Show");
        }

        IEnumerator ShowPrize(zaltanix.coreserver.calls.gachas.GachaPrizesModel prize)
        {
            _isShowingSinglePrize = true;

            Debug.Log("Showing prize " + _currentPrizeIndex);

            _chest.SetTrigger("Drop");
            _card.SetTrigger("Show");

            // Shows how many prizes remain after this one: with 5 prizes, index 0 shows 4 and the
            // last index shows 0.
            _prizesLabel.text = (_prizesAmount - _currentPrizeIndex - 1).ToString();

            yield return new WaitForSeconds(delayBetweenDropAndReveal);

            Debug.Log("Gacha prize of type "+ prize.Type);

            // Prize types other than CHARACTER and RESOURCE show no widget but still wait for a
            // click.
            switch(prize.Type)
            {
                case zaltanix.coreserver.gachas.GachaType.CHARACTER:
                    characterPrizeWidget.SetGachaPrize(prize);
                    characterPrizeWidget.Show(false);
                    break;
                case zaltanix.coreserver.gachas.GachaType.RESOURCE:
                    resourcePrizeWidget.SetGachaPrize(prize);
                    resourcePrizeWidget.SetGachaPrize(prize);
                    resourcePrizeWidget.Show(false);

                    // The collect effect starts from the resource widget's position.
                    _resourcesController.ShowCollectFX(prize.json, resourcePrizeWidget.transform.position);
                    break;
            }

            // Keeps the prize on screen for at least one second; a click made earlier is already
            // stored in _click and ends the wait right after.
            yield return new WaitForSeconds(1.0f);

            while (!_click)
                yield return null;


            _click = false;

            Debug.Log("Finished showing prize " + _currentPrizeIndex);

            // Rebind resets the card animator to its default state, so the next prize's Show
            // trigger starts it fresh.
            _card.Rebind();
            characterPrizeWidget.Hide(false);
            resourcePrizeWidget.gameObject.SetActive(false);

            // Clearing this lets Update move on to the next prize on the following frame.
            _isShowingSinglePrize = false;
        }

        public void SetEndCallback(OnEnd endCallback)
        {
            _endCallback = endCallback;
        }

        void Update()
        {
            // Update drives the whole sequence; nothing happens until ShowPrizes sets
            // _isShowingPrizes.
            if (!_isShowingPrizes) return;

            if (!_isShowingSinglePrize)
            {
                _timeSinceStart += Time.deltaTime;

                if (_timeSinceStart < delayBetweenDropAndShow) return;

                // The index advances only while no prize is showing, so prizes run strictly one
                // after another.
                _currentPrizeIndex++;
                
                if (_currentPrizeIndex < _prizes.Length)
                {
                    Debug.Log("Trying to show next prize "+_currentPrizeIndex + "/" + (_prizes.Length-1));
                    StartCoroutine(ShowPrize(_prizes[_currentPrizeIndex]));
                }
                else
                {
                    Debug.Log("Finished showing all prizes");
                    // Once the index has passed the last prize the sequence ends. _endCallback is
                    // invoked before Clean because CleanMenu sets it to null.
                    _isShowingPrizes = false;
                    _gachaCamera.SetActive(false);
                    _backgroundCamera.SetActive(false);
                    _gachaUICamera.SetActive(false);

                    if (_endCallback != null)
                    {
                        _endCallback();
                    }
                    _restartManager.isInactivityCheckDisabled = false;

                    
                    this.Hide();
                    Clean();
                }
            }
            else
            {
                // Only the frame of the press counts; the index check stops a click from
                // registering once the index has passed the end of the array.
                if (Input.GetMouseButtonDown(0) && _currentPrizeIndex < _prizes.Length)
                    _click = true;
            }
        }
    }
}
