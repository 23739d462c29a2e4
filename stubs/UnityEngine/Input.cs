// Stand-in for UnityEngine.Input (Unity engine, not rebuilt): there is no device, so the host presses buttons and
// moves the pointer; a press counts as "down" during the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<int> Down = new HashSet<int>();
        private static readonly HashSet<int> Up = new HashSet<int>();
        private static readonly HashSet<int> PendingDown = new HashSet<int>();
        private static readonly HashSet<int> PendingUp = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }
        public static bool GetMouseButtonDown(int button) => Down.Contains(button);
        public static bool GetMouseButtonUp(int button) => Up.Contains(button);

        public static void PressMouseButton(int button)
        {
            PendingDown.Add(button);
        }

        public static void ReleaseMouseButton(int button)
        {
            PendingUp.Add(button);
        }

        internal static void BeginFrame()
        {
            Down.Clear();
            Up.Clear();
            Down.UnionWith(PendingDown);
            Up.UnionWith(PendingUp);

            PendingDown.Clear();
            PendingUp.Clear();
        }

        internal static void Reset()
        {
            Down.Clear();
            Up.Clear();
            PendingDown.Clear();
            PendingUp.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
