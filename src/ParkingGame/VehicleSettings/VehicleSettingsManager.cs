/*
 * Loads settings for a vehicle type at a difficulty from XML resource data through the inherited
 * LoadData, and stores the last result in CurrentVehicleSettings on a shared instance created on
 * first use. By default, a missing file falls back to the Baby difficulty and then to a new
 * default object.
 */
using UnityEngine;

using ParkingGame.DataManagement;

namespace ParkingGame.VehicleSettings
{
    public class VehicleSettingsManager : XMLResourcesDataManager
    {
        private static VehicleSettingsManager instance;
        private readonly string pathInResources = "VehicleSettings/";
        private readonly string dataFileName = "VehicleSettings";
        public VehicleSettingsData CurrentVehicleSettings { get; private set; }

        public VehicleSettingsManager() { }

        public static VehicleSettingsManager Instance
        {
            get
            {
                // The instance is created on the first read; the public constructor still lets
                // callers make separate instances.
                if (instance == null)
                    instance = new VehicleSettingsManager();

                return instance;
            }
        }

        /// <summary>
        /// When loadBackup is false and no file matches, null is returned, and
        /// CurrentVehicleSettings is overwritten with it.
        /// </summary>
        public VehicleSettingsData LoadVehicleSettings(GameDifficulty gameDifficulty, VehicleType vehicleType, bool loadBackup)
        {
            CurrentVehicleSettings = LoadData<VehicleSettingsData>(CreateSettingsPath(gameDifficulty, vehicleType));

            if (loadBackup)
            {
                if (CurrentVehicleSettings == null)
                {
                    Debug.Log("LOADING NORMAL, SPECIFIC NOT FOUND");
                    CurrentVehicleSettings = LoadData<VehicleSettingsData>(CreateSettingsPath(GameDifficulty.Baby, vehicleType));
                }
                if (CurrentVehicleSettings == null)
                {
                    CurrentVehicleSettings = new VehicleSettingsData();
                }
            }
            return CurrentVehicleSettings;
        }

        public VehicleSettingsData LoadVehicleSettings(GameDifficulty gameDifficulty, VehicleType vehicleType)
        {
            return LoadVehicleSettings(gameDifficulty, vehicleType, true);
        }

        private string CreateSettingsPath(GameDifficulty gameDifficulty, VehicleType vehicleType)
        {
            // For example, Baby with a vehicle type named Car gives
            // "VehicleSettings/Car_Baby_VehicleSettings".
            return pathInResources + vehicleType.ToString() + "_" + gameDifficulty.ToString() + "_" + dataFileName;
        }


    }
}
