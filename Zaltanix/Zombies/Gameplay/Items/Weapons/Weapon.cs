/*
 * An empty MonoBehaviour type with no fields or behaviour of its own.
 */
using UnityEngine;

namespace Zaltanix.Zombies.Gameplay.Items.Weapons
{
    public class Weapon : MonoBehaviour
    {
    }
}
