// Stand-in for the engine's textures (they hold nothing) and its Random.
namespace UnityEngine
{
    public class Texture2D : Object
    {
    }

    public static class Random
    {
        private static readonly System.Random s_Random = new System.Random();

        /// <summary>A whole number from min up to, but not including, max.</summary>
        public static int Range(int min, int max) { return max > min ? s_Random.Next(min, max) : min; }
    }
}
