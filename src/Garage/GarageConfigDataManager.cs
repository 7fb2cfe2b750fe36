/*
 * Loads and saves the single GarageConfig through DocsDataManager at the relative path
 * Garage/GarageConfig.
 */
using ParkingGame.DataManagement;
using UnityEngine;

namespace Garage
{
    public class GarageConfigDataManager : DocsDataManager
    {
        static GarageConfigDataManager instance;

        readonly string relativeFilePath = "Garage/";
        readonly string fileName = "GarageConfig";

        string FilePath
        {
            get
            {
                return relativeFilePath + fileName;
            }
        }

        public GarageConfig Config { get; private set; }

        /// <summary>
        /// The first access creates the manager and loads the config, so Config is non-null from
        /// then on.
        /// </summary>
        public static GarageConfigDataManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GarageConfigDataManager();
                    instance.LoadGarageConfig();
                }

                return instance;
            }
        }

        public GarageConfig LoadGarageConfig()
        {
            Config = LoadData<GarageConfig>(FilePath);
            // When LoadData yields null, an empty config is used instead.
            if (Config == null)
                Config = new GarageConfig();
            return Config;
        }

        public void SaveGarageConfig()
        {
            // The directory is created before writing so the save does not depend on it already
            // existing.
            IOUtils.CreateDirectoryInDataPath(relativeFilePath);
            SaveData<GarageConfig>(FilePath, Config);
        }
    }

}
