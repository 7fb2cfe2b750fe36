// Stand-in for the engine's textures (they hold nothing) and its Random, which the scripts name
// but do not call.
namespace UnityEngine
{
    public class Texture2D : Object
    {
    }

    public static class Random
    {
    }
}
