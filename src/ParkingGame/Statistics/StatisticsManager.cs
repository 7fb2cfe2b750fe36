using ParkingGame.DataManagement;

namespace ParkingGame.Statistics
{
    /// <summary>
    /// Keeps the player's statistics, saved in "Statistics/Statistics" under the data path.
    /// </summary>
    public class StatisticsManager : DocsDataManager
    {
        private static StatisticsManager instance;

        private readonly string directory = "Statistics/";
        private readonly string fileName = "Statistics";

        public static StatisticsManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new StatisticsManager();
                }
                return instance;
            }
        }

        public StatisticsData Data { get; private set; }

        /// <summary>
        /// Loads the saved statistics; a first start begins with empty ones.
        /// </summary>
        public void Init()
        {
            Data = LoadData<StatisticsData>(directory + fileName);
            if (Data == null)
            {
                Data = new StatisticsData();
            }
        }
    }
}
