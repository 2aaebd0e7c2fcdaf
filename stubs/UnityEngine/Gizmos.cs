// Stand-in for Unity's Gizmos (UnityEngine): editor debug drawing; takes the calls and draws nothing.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawCube(Vector3 center, Vector3 size) { }

        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
