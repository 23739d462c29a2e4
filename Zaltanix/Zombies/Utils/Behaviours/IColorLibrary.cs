/*
 * Contract for looking up a color by string key.
 */
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours
{
    public interface IColorLibrary
    {
        Color GetAssociatedColor(string key);
    }
}
