// Stand-in for UnityEngine.StaticBatchingUtility: nothing is drawn, so there is nothing to batch.
namespace UnityEngine
{
    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot) { }
    }
}
