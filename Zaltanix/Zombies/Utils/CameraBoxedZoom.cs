/*
 * Exposes its serialized camera reference through a read-only Camera property.
 */
using UnityEngine;

namespace Zaltanix.Zombies.Utils
{
    public class CameraBoxedZoom : MonoBehaviour
    {
        [SerializeField] private Camera _camera;

        public Camera Camera => _camera;
    }
}
