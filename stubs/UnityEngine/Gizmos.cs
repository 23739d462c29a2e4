// Stand-in for UnityEngine.Gizmos (Unity engine, not rebuilt): editor drawing, so every call draws nothing.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color
        {
            set { }
        }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
