/*
 * Gives any component a rectTransform() shortcut that returns its transform as a RectTransform, or
 * null when it is a plain Transform.
 */
using UnityEngine;

namespace Zaltanix.Zombies.Utils
{
    public static class ComponentExtensions
    {
        public static RectTransform rectTransform(this Component component)
        {
            return component.transform as RectTransform;
        }
    }
}
