// Stand-in for the analytics tracking controller: it holds whether it was set up; nothing is sent.
namespace PluginAgents
{
    public class StatsTrackingController
    {
        private static StatsTrackingController instance;

        public static StatsTrackingController Instance
        {
            get
            {
                if (instance == null)
                    instance = new StatsTrackingController();
                return instance;
            }
        }

        public bool IsInitialized { get; private set; }

        public void Init()
        {
            IsInitialized = true;
        }
    }
}
