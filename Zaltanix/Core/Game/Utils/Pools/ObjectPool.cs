/*
 * Reuses instances of a prefab created through the injected Zenject container. Initialize
 * prebuilds inactive copies until initialSize have been made. Provide returns the last free copy
 * or a new one, and Free deactivates a copy and moves it back under the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.Core.Game.Utils.Pools
{
    public class ObjectPool : MonoBehaviour
    {
        public GameObject prefab;
        public int initialSize;

        [Inject] private DiContainer _container;

        private readonly List< GameObject > _free = new List< GameObject >();
        /// <summary>
        /// Counts every instance ever created, including handed-out ones, so Initialize stops once
        /// initialSize instances exist in total.
        /// </summary>
        private int _created;

        public void Initialize()
        {
            while( _created < initialSize )
                Free( Create() );
        }

        public GameObject Provide()
        {
            GameObject instance = _free.Count > 0 ? _free[ _free.Count - 1 ] : Create();
            _free.Remove( instance );
            instance.SetActive( true );
            return instance;
        }

        public void Free( GameObject instance )
        {
            instance.SetActive( false );
            instance.transform.SetParent( transform, false );
            _free.Add( instance );
        }

        private GameObject Create()
        {
            _created++;
            return _container.InstantiatePrefab( prefab, transform );
        }
    }
}
