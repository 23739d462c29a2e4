using System;
using UnityEngine;

namespace Zaltanix.Zombies.Views.Factions
{
    public class FactionShieldEnhancedScroller : MonoBehaviour
    {
        public int cellCount = 4;

        private Action<int> _onIndexChanged;
        private int _index;

        public void SetOnIndexChanged(Action<int> onIndexChanged)
        {
            _onIndexChanged = onIndexChanged;
        }

        public void Initialize()
        {
            _index = 0;
        }

        public void Clean()
        {
            _index = 0;
        }

        public void OnNextButtonClicked()
        {
            _index = (_index + 1) % cellCount;
            _onIndexChanged?.Invoke(_index);
        }
    }
}
