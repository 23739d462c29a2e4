using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Data
{
    public class IconManager
    {
        private readonly Dictionary<string, Sprite> _icons = new Dictionary<string, Sprite>();

        public Sprite Get(string id)
        {
            if (!_icons.TryGetValue(id, out Sprite icon))
            {
                icon = Sprite.Create(Texture2D.whiteTexture, new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
                icon.name = id;
                _icons[id] = icon;
            }

            return icon;
        }

        public Sprite GetGemPack(int amount)
        {
            return Get(amount >= 1000 ? "gems_pack_large" : amount >= 250 ? "gems_pack_medium" : "gems_pack_small");
        }
    }
}
