/*
 * Runs subclass setup and teardown. It sets IsInitialized only after InitializeInternal returns
 * and clears it only after CleanInternal returns, so a step that throws leaves the flag unchanged.
 */
using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.MVC
{
    public abstract class UIElement : MonoBehaviour, IInitializable
    {
        public bool IsInitialized { get; private set; }

        protected abstract void InitializeInternal();
        protected abstract void CleanInternal();

        public void Initialize()
        {
            InitializeInternal();
            IsInitialized = true;
        }

        public void Clean()
        {
            CleanInternal();
            IsInitialized = false;
        }
    }
}
