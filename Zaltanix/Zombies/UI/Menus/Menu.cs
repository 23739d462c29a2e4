/*
 * Base for menus backed by a DoozyUI element. Initialization caches the element's name, and Show
 * and Hide drive that element by name through the DoozyUI manager. They also play optional sounds,
 * call the subclass hooks and manage a subscription flag. IsVisible turns repeated Show or Hide
 * calls into no-ops, and disabling the object hides the menu instantly.
 */
using UnityEngine;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Frameworks.Settings;
using Zaltanix.Core.Game.Audio;
using Zenject;

namespace Zaltanix.Zombies.UI.Menus
{
    [RequireComponent(typeof (DoozyUI.UIElement))]
    public abstract class Menu : UIElement, IReactiveSubscriber
    {
        [Inject] protected AudioSystem audioSystem;

        public bool playSoundOnClose = true;
        public bool playSoundOnOpen;
        
        public string ElementName { get; protected set; }

        private DoozyUI.UIElement _doozyElement;

        public bool IsVisible { get; protected set; }
        public bool IsSubscribed { get; private set; }

        protected abstract void ShowMenu();
        protected abstract void HideMenu();

        protected abstract void InitializeMenu();
        protected abstract void CleanMenu();

        /// <summary>
        /// Disabling the GameObject hides the menu without animation.
        /// </summary>
        private void OnDisable()
        {
            Hide(true);
            IsVisible = false;
        }

        /// <summary>
        /// Plays the open sound, shows the element by name, runs ShowMenu and subscribes; IsVisible
        /// becomes true only after all of these.
        /// </summary>
        public virtual void Show(bool instant = false)
        {
            if (IsVisible)
                return;

            if (playSoundOnOpen)
            {
                audioSystem.Play("UI-MenuOpen");
            }

            DoozyUI.UIManager.ShowUiElement(ElementName, instant);
            ShowMenu();
            Subscribe();
            IsVisible = true;
        }

        public virtual void Hide(bool instant = false)
        {
            if (!IsVisible)
                return;
            if (playSoundOnClose)
            {
                audioSystem.Play("UI-MenuClose");
            }

            DoozyUI.UIManager.HideUiElement(ElementName, instant);
            HideMenu();
            Unsubscribe();
            IsVisible = false;
        }

        /// <summary>
        /// Sealed so every menu caches its element name before its own InitializeMenu runs; Show
        /// and Hide look the element up by that name.
        /// </summary>
        protected sealed override void InitializeInternal()
        {
            _doozyElement = GetComponent<DoozyUI.UIElement>();
            ElementName = _doozyElement.elementName;

            InitializeMenu();
        }

        protected sealed override void CleanInternal()
        {
            CleanMenu();
            Unsubscribe();
        }
        
        protected virtual void SubscribeInternal() { }
        protected virtual void UnsubscribeInternal() { }

        /// <summary>
        /// Guarded by IsSubscribed, so SubscribeInternal and UnsubscribeInternal run once for each
        /// subscribe and unsubscribe pair.
        /// </summary>
        public void Subscribe()
        {
            if (IsSubscribed) return;

            SubscribeInternal();

            IsSubscribed = true;
        }

        public void Unsubscribe()
        {
            if (!IsSubscribed) return;

            UnsubscribeInternal();

            IsSubscribed = false;
        }
    }
}
