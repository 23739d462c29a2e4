/*
 * Switches a hierarchy between movable children and a static-batched duplicate. MakeStatic clones
 * every child under a "[Static Copy]" object parented to this one, remembers each original's
 * active state by name, deactivates the originals and combines the copies for static batching.
 * MakeMovable destroys the copy and restores the saved active states.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours
{
    public class MovableStatic : MonoBehaviour
    {
        public enum EState
        {
            Movable,
            Static
        }

        public EState State { get; private set; }
        private GameObject _staticCopy;
        private readonly Dictionary<string, bool> _cachedState = new Dictionary<string, bool>();

        public void MakeStatic() {
            Transform staticCopy = transform.Find("[Static Copy]");

            if (State == EState.Static && staticCopy != null) {
                return;
            }

            // A copy already present under this transform is adopted as it is, without cloning
            // again or refreshing the cached states.
            if (staticCopy != null) {
                _staticCopy = staticCopy.gameObject;
                State = EState.Static;
                return;
            }

            _staticCopy = new GameObject("[Static Copy]");
            
            _cachedState.Clear();
            
            for (int i = 0; i < transform.childCount; i++) {
                Transform child = transform.GetChild(i);
                // World pose is kept, so each copy sits exactly where its original is, even though
                // the container is not yet parented.
                Transform copy = Instantiate(child, _staticCopy.transform, true);
                copy.name = child.name + "[Static]";
                // States are keyed by child name, so children that share a name share one entry,
                // and the last one written wins.
                _cachedState[child.name] = child.gameObject.activeSelf;
                child.gameObject.SetActive(false);
            }

            _staticCopy.transform.SetParent(transform);
            
            StaticBatchingUtility.Combine(_staticCopy);

            State = EState.Static;
        }

        public void MakeMovable() {
            if (State == EState.Movable) {
                return;
            }

            // The copy is detached before Destroy, which is deferred to the end of the frame, so
            // the loop below does not count it as a child.
            _staticCopy.transform.SetParent(null);
            Destroy(_staticCopy);
            _staticCopy = null;
            
            for (int i = 0; i < transform.childCount; i++) {
                Transform child = transform.GetChild(i);

                if (_cachedState.TryGetValue(child.name, out bool childStatus)) {
                    child.gameObject.SetActive(childStatus);
                }
            }

            State = EState.Movable;
        }
    }
}
