/*
 * A serializable set of colours for one gacha prize presentation, keyed by name so that
 * GachaPrizeFXController.GetGachaByName can find it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Zaltanix.Zombies.UI.Menus
{
    [System.Serializable]
    public class GachaPrizeModel
    {
        public string       name;

        public Color        backgroundStar;
        public Color        backgroundSoftColour;
        public Color        points;
        public Color        title;
        public Color        backgroundTexture;
        public Color        background;

        void Display(GachaPrizeModel gachaPrize)
        {
            
        }
    }
}
