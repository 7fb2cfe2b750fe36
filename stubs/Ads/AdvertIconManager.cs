// Stand-in for the cross-promotion ad icons: it holds whether it was set up; there are no icons.
namespace PluginAgents
{
    public class AdvertIconManager
    {
        private static AdvertIconManager instance;

        public static AdvertIconManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new AdvertIconManager();
                return instance;
            }
        }

        public bool IsInitialized { get; private set; }

        public void InitIcons()
        {
            IsInitialized = true;
        }
    }
}
