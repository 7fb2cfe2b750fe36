// Stand-in for the plug-in manager's game-controller menu support agent: it holds whether it was set up.
namespace ControllerMenuSupport
{
    public static class ControllerMenuSupportAgent
    {
        public static bool IsInitialized { get; private set; }

        public static void Init()
        {
            IsInitialized = true;
        }
    }
}
