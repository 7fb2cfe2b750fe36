// Stand-in for the music-streaming ad SDK's utilities.
using System;

namespace WelrozaMusicStreaming
{
    public static class VUtils
    {
        /// <summary>Seconds since 1970-01-01 UTC.</summary>
        public static long GetTimestamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
