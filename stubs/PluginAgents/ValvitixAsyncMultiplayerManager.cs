// Stand-in for the asynchronous multiplayer service: no match is ever on offer.
namespace PluginAgents.ValvitixAsyncMultiplayer
{
    public static class ValvitixAsyncMultiplayerManager
    {
        public static bool IsInitialized { get; private set; }

        public static void Init()
        {
            IsInitialized = true;
        }
    }
}
