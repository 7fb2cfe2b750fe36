// Stand-in for UnityEngine.LayerMask: the layers are fixed numbers (the engine's built-in ones and the
// game's own, in the order the project settings would list them).
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] s_Names =
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            "Vehicle", "IgnoreVehicleCollisions", "Camera", "Crossroad", "TrafficCar"
        };

        /// <summary>The layer's number, or -1 for a name no layer has.</summary>
        public static int NameToLayer(string layerName)
        {
            return System.Array.IndexOf(s_Names, layerName);
        }
    }
}
