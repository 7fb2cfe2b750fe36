// Stand-in for UnityEngine.QualitySettings: it holds the current quality level, shadow distance and
// vertical sync count that scripts set; nothing is rendered with them.
namespace UnityEngine
{
    public static class QualitySettings
    {
        private static int s_QualityLevel;

        /// <summary>Distance from the camera up to which shadows are drawn.</summary>
        public static float shadowDistance { get; set; }

        /// <summary>0: no vertical sync; 1..4: wait for that many vertical blanks a frame.</summary>
        public static int vSyncCount { get; set; }

        public static int GetQualityLevel() { return s_QualityLevel; }

        public static void SetQualityLevel(int index) { s_QualityLevel = index; }
    }
}
