/*
 * Keeps a static handle to the current scene's DI container, which is cleared to null when no
 * scene context is given.
 */
using Zenject;

namespace zaltanix.injection
{
    public class InjectionSystem
    {
        public static DiContainer Zenject { get; private set; }

        public static void UpdateContext(SceneContext context)
        {
            if(context == null)
                Zenject = null;
            else
                Zenject = context.Container;
        }
    }
}
