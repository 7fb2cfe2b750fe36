// Stand-in for UnityEngine.Gizmos: the editor's scene-view drawing. It holds its matrix and colour
// and draws nothing.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static Color color = Color.white;

        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }
}
