/*
 * A serializable list of GachaPrizeModel entries filled in the inspector; GetGachaPrizes returns
 * the stored array itself, not a copy.
 */
using Zaltanix.Zombies.Settings;
using Zaltanix.Zombies.Utils.Pool;
using UnityEngine;

namespace Zaltanix.Zombies.UI.Menus
{
    [System.Serializable]
    public class GachaPrizeSettings
    {
        [ SerializeField ] GachaPrizeModel[]    _gachaPrizes;

        public GachaPrizeModel[] GetGachaPrizes()
        {
            return _gachaPrizes;
        }
    }
}
