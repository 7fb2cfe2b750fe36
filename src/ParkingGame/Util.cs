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

        /// <summary>
        /// Coroutine that ends once the given seconds of real time have passed, also while the game
        /// is paused.
        /// </summary>
        public static IEnumerator WaitForSecondsRealTime(float seconds)
        {
            float endTime = Time.realtimeSinceStartup + seconds;
            while (Time.realtimeSinceStartup < endTime)
            {
                yield return null;
            }
        }

        public static int BoolToInt(bool value)
        {
            return value ? 1 : 0;
        }
    }
}
