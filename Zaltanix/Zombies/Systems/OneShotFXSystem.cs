/*
 * Spawns pooled one-shot effects by name. It takes an instance from the pool and returns null when
 * none is provided. Otherwise it moves the instance to the given position, initialises its
 * OneShotFx with the same pool and plays it.
 */
using UnityEngine;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Utils.Data;

namespace Zaltanix.Zombies.Systems
{
    public class OneShotFXSystem : MonoBehaviour
    {
        public PoolByType pool;

        public OneShotFx Play(string fxName, Vector3 position)
        {
            GameObject instance = pool.Provide(fxName);
            if (instance == null)
                return null;

            instance.transform.position = position;
            OneShotFx fx = instance.GetComponent<OneShotFx>();
            fx.Initialize(pool);
            fx.Play();
            return fx;
        }
    }
}
