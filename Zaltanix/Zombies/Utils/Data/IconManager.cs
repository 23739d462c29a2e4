/*
 * Hands out sprites by id. On the first request for an id it creates a 4 by 4 sprite from Unity's
 * white texture, names it after the id and caches it. Later requests for that id return the same
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;
using Zaltanix.Core.Game.AssetsProviders;

namespace Zaltanix.Zombies.Utils.Data
{
    public class IconManager : IAssetProvider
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

        public T ProvideResourceByName<T>(string path) where T : Object
        {
            // The path is used as an id; the result is null unless T is Sprite or a type Sprite
            // derives from.
            return Get(path) as T;
        }

        public Sprite GetGemPack(int amount)
        {
            // Chooses by amount: 1000 or more gives large, 250 to 999 gives medium, and anything
            // lower, zero and negatives included, gives small.
            return Get(amount >= 1000 ? "gems_pack_large" : amount >= 250 ? "gems_pack_medium" : "gems_pack_small");
        }
    }
}
