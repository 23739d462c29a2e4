// Stand-in for UnityEngine.Input (Unity engine, not rebuilt): there is no device, so the host presses buttons and
// moves the pointer; a press counts as "down" during the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<int> Held = new HashSet<int>();
        private static readonly HashSet<int> Down = new HashSet<int>();
        private static readonly HashSet<int> Up = new HashSet<int>();
        private static readonly HashSet<int> PendingDown = new HashSet<int>();
        private static readonly HashSet<int> PendingUp = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }
        public static int touchCount => 0;

        public static bool GetMouseButton(int button) => Held.Contains(button);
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
            foreach (int b in PendingDown)
            {
                Down.Add(b);
                Held.Add(b);
            }

            foreach (int b in PendingUp)
            {
                Up.Add(b);
                Held.Remove(b);
            }

            PendingDown.Clear();
            PendingUp.Clear();
        }

        internal static void Reset()
        {
            Held.Clear();
            Down.Clear();
            Up.Clear();
            PendingDown.Clear();
            PendingUp.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
