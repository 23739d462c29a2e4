/*
 * Shop menu that lists one character item for each incremental sale in the injected warehouse.
 * InitializeMenu creates the items once, ShowMenu binds them to the sales in enumeration order,
 * HideMenu cleans them but keeps them, and CleanMenu destroys them. ShowMenu also shows the sale
 * button only when the welcome sale under the MainMenu has a valid offer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.UI.Widgets.Buttons;
using Zaltanix.Zombies.Utils.Localization;
using Zenject;

namespace Zaltanix.Zombies.UI.Menus
{
    public class ShopMenu : Menu
    {
        /// <summary>
        /// Only Characters has its own group; choosing Resources just hides the characters group.
        /// </summary>
        public enum Section
        {
            Characters,
            Resources
        }

        public MainMenu mainMenu;
        public ShopGroup charactersGroup;
        public ShopCharacterItem characterItemPrefab;
        public SaleButton saleButton;

        [Inject] private IWarehouse<IIncrementalSale> _incrementalSales;
        [Inject] private DiContainer _container;

        /// <summary>
        /// Filled in InitializeMenu and indexed in step with the warehouse in ShowMenu, so both
        /// must enumerate the same number of sales.
        /// </summary>
        private readonly List<ShopCharacterItem> _items = new List<ShopCharacterItem>();
        private Action _purchaseSuccessCallback;

        public void SetPurchaseSuccessCallback(Action onSuccess)
        {
            _purchaseSuccessCallback = onSuccess;
        }

        public void SetCurrentSection(Section section)
        {
            charactersGroup.gameObject.SetActive(section == Section.Characters);
        }

        public void OnCloseButtonClicked()
        {
            Hide();
            mainMenu.OnBackToManagement();
        }

        protected override void InitializeMenu()
        {
            foreach (IIncrementalSale sale in _incrementalSales)
            {
                // The DiContainer instantiates the prefab and injects the new item's dependencies.
                var item = _container.InstantiatePrefabForComponent<ShopCharacterItem>(characterItemPrefab);
                charactersGroup.AddGameObject(item.transform);
                _items.Add(item);
            }
        }

        protected override void ShowMenu()
        {
            int index = 0;
            foreach (IIncrementalSale sale in _incrementalSales)
            {
                // Assumes the warehouse yields no more sales than when the items were created; a
                // larger count would run past the end of _items.
                ShopCharacterItem item = _items[index++];
                item.SetModel(sale);
                // The lambda reads the field when a purchase succeeds, so a callback set after
                // ShowMenu is still the one used.
                item.SetPurchaseSuccessCallback(() => _purchaseSuccessCallback?.Invoke());
                item.Initialize();
            }

            charactersGroup.SetTitle("UI_SHOP_CHARACTERS", LocalizationSystem.ECategory.Store, Color.white);
            charactersGroup.Initialize();

            // Searches the MainMenu's children, including inactive ones, for the welcome sale
            // button and asks it for a valid sale.
            var offer = mainMenu.GetComponentInChildren<WelcomeSaleButton>(true).FindValidSale();
            // A null offer hides the sale button and skips updating it.
            saleButton.gameObject.SetActive(offer != null);
            if (offer != null)
                saleButton.UpdateView(offer);
        }

        protected override void HideMenu()
        {
            // The items are only cleaned here, not destroyed, so the next ShowMenu can reuse them.
            foreach (ShopCharacterItem item in _items)
                item.Clean();
            charactersGroup.Clean();
            saleButton.Clean();
        }

        protected override void CleanMenu()
        {
            // Destroys the item objects and empties the list, so InitializeMenu has to run again
            // before the next ShowMenu.
            foreach (ShopCharacterItem item in _items)
                Destroy(item.gameObject);
            _items.Clear();
        }
    }
}
