/*
 * Maps string keys to colors through two lists set in the inspector and matched by index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours
{
    public class ColorLibrary : MonoBehaviour, IColorLibrary
    {
        public List<string> keys;
        public List<Color> colors;

        public Color GetAssociatedColor(string key)
        {
            int index = keys.IndexOf(key);
            // A missing key gives white; otherwise the color at the same index, so colors needs an
            // entry for every key.
            return index < 0 ? Color.white : colors[index];
        }
    }
}
