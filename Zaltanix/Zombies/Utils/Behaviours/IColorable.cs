/*
 * Contract for objects with an initial and a current color that can be painted.
 */
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours
{
    public interface IColorable
    {
        Color InitialColor { get; }
        Color CurrentColor { get; }

        void Paint(Color color);
    }
}
