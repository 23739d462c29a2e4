/*
 * Forces the player to update the game. Show and Hide pass through to the DoozyUI element,
 * optionally without animation, and the update button opens the store URL held in
 * ZombiesGameSettings.
 */
using Zaltanix.Zombies.Settings;
using DG.Tweening;
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using zaltanix.corebase.user;

namespace Zaltanix.Zombies.UI.Menus
{
    public class ForceUpdateMenu : MonoBehaviour
    {
        public UIElement uiElement;

        [Inject(Id = "localplayer")] UserModel _user;
        [Inject] ZombiesGameSettings _gameSettings;
        public void Show(bool instant = false)
        {
            uiElement.Show(instant);
        }

        public void Hide(bool instant = false)
        {
            uiElement.Hide(instant);
        }

        public void OnUpdateButtonClick()
        {
            Application.OpenURL(_gameSettings.URL_GOOGLE_PLAY);
        }
    }
}
