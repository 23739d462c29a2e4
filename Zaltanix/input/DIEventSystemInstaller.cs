/*
 * Zenject installer that binds the FilteredInputModule assigned in the inspector as an instance
 * for injection.
 */
using UnityEngine;
using Zenject;

namespace zaltanix.input
{
    public class DIEventSystemInstaller : MonoInstaller
    {
        public FilteredInputModule inputModule;

        public override void InstallBindings()
        {
            Container.Bind< FilteredInputModule >().FromInstance( inputModule );
        }
    }
}
