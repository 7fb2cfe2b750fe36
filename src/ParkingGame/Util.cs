using System.Collections;
using UnityEngine;

namespace ParkingGame
{
    /// <summary>
    /// Small helpers shared by the game's scripts.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// Coroutine that ends after the given number of frames have passed.
        /// </summary>
        public static IEnumerator WaitForFrames(int frameCount)
        {
            for (int i = 0; i < frameCount; i++)
            {
                yield return null;
            }
        }
    }
}
