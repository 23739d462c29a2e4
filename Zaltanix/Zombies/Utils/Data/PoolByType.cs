/*
 * Pools GameObjects by a string type. Provide reuses a freed instance of that type or instantiates
 * the matching prefab through the injected Zenject container, under this transform. Free
 * deactivates an instance and puts it back on the free list. Only instances this pool created are
 * accepted back, since their type is recorded when they are instantiated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Utils.Data
{
    public class PoolByType : MonoBehaviour
    {
        [Serializable]
        public class Entry
        {
            public string type;
            public GameObject prefab;
        }

        public List<Entry> prefabs;

        [Inject] private DiContainer _container;

        /// <summary>
        /// Type of every instance this pool created, kept even while the instance is free; Free
        /// relies on it to reject foreign objects.
        /// </summary>
        private readonly Dictionary<GameObject, string> _types = new Dictionary<GameObject, string>();
        /// <summary>
        /// Inactive instances waiting for reuse, in the order they were freed.
        /// </summary>
        private readonly List<GameObject> _free = new List<GameObject>();

        public void Add(string type, Component prefab)
        {
            prefabs.Add(new Entry { type = type, prefab = prefab.gameObject });
        }

        public GameObject Provide(string type)
        {
            // The first freed instance of the requested type wins; destroyed instances compare
            // equal to null in Unity and are skipped.
            GameObject instance = _free.Find(free => free != null && _types[free] == type);
            if (instance != null)
            {
                _free.Remove(instance);
            }
            else
            {
                Entry entry = prefabs.Find(e => e.type == type);
                // An unknown type logs a warning and returns null without creating anything.
                if (entry == null)
                {
                    Debug.LogWarning("Pool " + name + " has no prefab of type " + type);
                    return null;
                }

                // Instantiating through the container lets Zenject fill the new object's injected
                // fields.
                instance = _container.InstantiatePrefab(entry.prefab, transform);
                _types[instance] = type;
            }

            instance.SetActive(true);
            return instance;
        }

        public bool Free(GameObject instance)
        {
            // Rejects null, objects from elsewhere, and instances that are already free, so
            // freeing the same instance twice returns false the second time.
            if (instance == null || !_types.ContainsKey(instance) || _free.Contains(instance))
                return false;

            instance.SetActive(false);
            // Passing false resets the local transform values under the pool instead of keeping
            // the world position.
            instance.transform.SetParent(transform, false);
            _free.Add(instance);
            return true;
        }

        public bool Free(string type, GameObject instance)
        {
            // A type mismatch returns false and leaves the instance in use.
            return instance != null && _types.TryGetValue(instance, out string instanceType) && instanceType == type && Free(instance);
        }
    }
}
