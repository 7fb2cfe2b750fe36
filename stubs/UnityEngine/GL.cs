// Stand-in for UnityEngine.GL: nothing is drawn; the render state is held.
namespace UnityEngine
{
    public static class GL
    {
        public static bool invertCulling;
    }
}
