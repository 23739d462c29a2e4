/*
 * Shows chat messages from one of two pools: the "own" pool for the "own" id and the other pool
 * for any other id. It remembers which pool each view came from, so the view goes back to that
 * pool.
 */
using System.Collections.Generic;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Chat;
using Zaltanix.Zombies.UI.Widgets;
using Zenject;

namespace Zaltanix.Zombies.Controllers.Chat
{
    public class ChatMessagesController
    {
        [Inject(Id = "own")] private ObjectPool _ownPool;
        [Inject(Id = "other")] private ObjectPool _otherPool;

        private readonly Dictionary<ChatMessageView, ObjectPool> _shown = new Dictionary<ChatMessageView, ObjectPool>();

        public IUpdatableView Show(string prefabId, ChatMessage model)
        {
            ObjectPool pool = prefabId == "own" ? _ownPool : _otherPool;
            var view = pool.Provide().GetComponent<ChatMessageView>();
            view.UpdateView(model);
            _shown[view] = pool;
            return view;
        }

        public void FreeView(ChatMessageView view)
        {
            if (!_shown.TryGetValue(view, out ObjectPool pool))
                return;
            view.Clean();
            pool.Free(view.gameObject);
            _shown.Remove(view);
        }

        public void FreeAll()
        {
            // Iterates over a copy of the keys because FreeView removes entries from _shown.
            foreach (ChatMessageView view in new List<ChatMessageView>(_shown.Keys))
                FreeView(view);
        }
    }
}
