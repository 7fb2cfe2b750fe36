// Stand-in for the plug-in manager's custom agent (immediate-launch offers): nothing is on offer.
namespace PluginAgents
{
    public static class CustomPluginAgent
    {
        public static bool IsInitialized { get; private set; }

        public static void Init()
        {
            IsInitialized = true;
        }

        /// <summary>Launches an offer waiting to open at once; there never is one.</summary>
        public static bool TryImmediateLaunch()
        {
            return false;
        }
    }
}
