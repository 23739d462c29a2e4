/*
 * Picks the icon of the highest arena an elo rating reaches. Also shows arena widgets from a pool
 * and records each one, so FreeAll can clean every shown widget, return it to the pool and empty
 * the list.
 */
using System.Collections.Generic;
using UnityEngine;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Views.Arenas;
using Zenject;

namespace Zaltanix.Zombies.Controllers.Arena
{
    public class ArenaController : IEnemyProvider
    {
        [Inject(Id = "arenas")] private ObjectPool _pool;
        [Inject] private IWarehouse<Zaltanix.Core.Game.Arenas.Arena> _arenas;
        [Inject] private IconManager _iconManager;

        private readonly List<ArenaUIView> _views = new List<ArenaUIView>();

        /// <summary>
        /// Keeps the arena with the largest min_elo not above elo. With thresholds 0, 1000 and
        /// 2000, an elo of 1500 picks the 1000 arena. The result is null when elo is below every
        /// threshold, and on equal thresholds the first one seen is kept.
        /// </summary>
        public Sprite FindArenaIcon(int elo)
        {
            Zaltanix.Core.Game.Arenas.Arena reached = null;
            foreach (var arena in _arenas)
            {
                if (arena.min_elo <= elo && (reached == null || arena.min_elo > reached.min_elo))
                    reached = arena;
            }

            return reached == null ? null : _iconManager.Get(reached.icon);
        }

        public IUpdatableView Show(Zaltanix.Core.Game.Arenas.Arena arena)
        {
            var view = _pool.Provide().GetComponent<ArenaUIView>();
            view.UpdateView(arena);
            _views.Add(view);
            return view;
        }

        public void FreeAll()
        {
            foreach (ArenaUIView view in _views)
            {
                view.Clean();
                _pool.Free(view.gameObject);
            }

            _views.Clear();
        }
    }
}
