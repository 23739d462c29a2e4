/*
 * Looks up the colour set for a gacha prize by name in the injected GachaPrizeSettings.
 */
using Zaltanix.Core.Game.Audio;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.Utils.Pool;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.UI.Menus
{
    public class GachaPrizeFXController
    {
        [Inject] private GachaPrizeSettings _settings;

        /// <summary>
        /// Linear search using case-sensitive string equality; the first match wins when names
        /// repeat, and null is returned when nothing matches.
        /// </summary>
        public GachaPrizeModel GetGachaByName(string name) {
            GachaPrizeModel[] gachaPrizes = _settings.GetGachaPrizes();

            foreach (GachaPrizeModel gachaPrize in gachaPrizes)
            {
                if (gachaPrize.name == name)
                    return gachaPrize;
            }

            return null;
        }
    }
}
