// Stand-in for the social sign-in and sharing service: no account is signed in, so a follow
// request only holds that it was asked.
namespace PluginAgents
{
    public static class SocialAgent
    {
        public static bool IsInitialized { get; private set; }
        public static int FollowTwitterRequests { get; private set; }

        public static void Init()
        {
            IsInitialized = true;
        }

        public static void FollowTwitter()
        {
            FollowTwitterRequests++;
        }
    }
}
