// Part of the engine stand-in: EngineLoop.Reset's call that clears the static state of Screen, Gizmos and the
// EventSystem list between runs of the game.
namespace UnityEngine
{
    internal static class EngineStatics
    {
        internal static void Reset()
        {
            Screen.Reset();
            Gizmos.Reset();
            EventSystems.EventSystem.ResetAll();
        }
    }
}
