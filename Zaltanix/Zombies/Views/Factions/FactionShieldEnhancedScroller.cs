/*
 * Keeps a single index-changed callback. SetOnIndexChanged must run before Initialize, since
 * Initialize invokes the callback without a null check.
 */
using System;
using UnityEngine;

namespace Zaltanix.Zombies.Views.Factions
{
    public class FactionShieldEnhancedScroller : MonoBehaviour
    {
        private Action<int> _onIndexChanged;

        public void SetOnIndexChanged(Action<int> onIndexChanged)
        {
            _onIndexChanged = onIndexChanged;
        }

        // The scroller starts on its first cell.
        public void Initialize()
        {
            _onIndexChanged(0);
        }

        public void Clean()
        {
        }
    }
}
