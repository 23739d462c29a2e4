/*
 * Store products keyed by string, a loaded flag, and an Initialize call.
 */
using System.Collections.Generic;

namespace zaltanix.inapp
{
    public interface INativeInAppSystem
    {
        Dictionary< string, NativeInApp > nativeInApps { get; }
        bool areNativeInAppsLoaded { get; }

        void Initialize();
    }
}
