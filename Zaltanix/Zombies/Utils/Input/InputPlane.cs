/*
 * Component holding only a serialized width and height; nothing in it reads them.
 */
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Input
{
    public class InputPlane : MonoBehaviour
    {
        public float width;
        public float height;
    }
}
