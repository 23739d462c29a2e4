/*
 * TakeSnapshot activates the GameObject of the serialized snapshot Image so it shows; it does not
 * touch the image itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Zombies.Utils
{
    public class SnapshotCamera : MonoBehaviour
    {
        [SerializeField] private Image _snapshot;

        public void TakeSnapshot()
        {
            _snapshot.gameObject.SetActive(true);
        }
    }
}
