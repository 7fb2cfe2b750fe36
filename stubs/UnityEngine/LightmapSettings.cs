// Stand-in for UnityEngine.LightmapSettings: it holds the scene's lightmap mode; nothing is lit.
namespace UnityEngine
{
    public enum LightmapsMode
    {
        NonDirectional = 0,
        CombinedDirectional = 1
    }

    public static class LightmapSettings
    {
        public static LightmapsMode lightmapsMode { get; set; } = LightmapsMode.CombinedDirectional;
    }
}
