/*
 * Maps each vehicle type and upgrade level to a settings text asset under Resources, in the folder
 * UnityCarSettingsUpgrades plus the type name, and passes it, with an optional trailer asset, to
 * SettingsLoader.LoadCar. Upgrade and downgrade move the level stored in GarageConfig by one, stay
 * between 0 and the record's maxUpgradeLevel, and save at once. Level 0 loads nothing.
 */
using System;
using UnityEngine;
using System.Linq;

namespace Garage
{
    public static class GarageUpgrades
    {
        const string resourcesBasePath = "UnityCarSettingsUpgrades/";
        const string filename = "upgradeLevel";

        /// <summary>
        /// For level 3 the file name is upgradeLevel03 and for level 12 it is upgradeLevel12;
        /// levels below 1 give null.
        /// </summary>
        static string GetResourcesFilePath(VehicleType vehicleType, int level)
        {
            if (level < 1)
                return null;

            return GetResourcesDirectoryPath(vehicleType) + "/" + filename + level.ToString("D2");
        }

        static string GetResourcesDirectoryPath(VehicleType vehicleType)
        {
            return resourcesBasePath + vehicleType.ToString();
        }

        public static void LoadUpgradedUnityCarSettings(VehicleType vehicleType)
        {
            // Uses the level stored for the type, creating a default record first if the type has
            // none yet.
            int level = GarageConfigDataManager.Instance.Config.GetSerializableParameters(vehicleType).upgradeLevel;
            LoadUpgradedUnityCarSettings(vehicleType, level);
        }

        public static void LoadUpgradedUnityCarSettings(VehicleType vehicleType, int level)
        {
            if (level > 0)
            {
                TextAsset asset = Resources.Load(GetResourcesFilePath(vehicleType, level)) as TextAsset;
                // The trailer asset sits beside the main one, with SettingsLoader.trailerAppendix
                // added to its name, and may be absent; if the main asset is missing, only a
                // warning is logged.
                TextAsset assetTrailer = Resources.Load(GetResourcesFilePath(vehicleType, level) + SettingsLoader.trailerAppendix) as TextAsset;
                if (asset != null)
                {
                    if (assetTrailer != null)
                        SettingsLoader.LoadCar(asset.text, assetTrailer.text);
                    else
                        SettingsLoader.LoadCar(asset.text, null);
                }
                else
                {
                    Debug.LogWarning("GarageUpgrade: trying to load settings at path \"" + GetResourcesFilePath(vehicleType, level) + "\" - file is missing");
                }
            }
        }

        /// <summary>
        /// Gets the max upgrade level for vehicle.
        /// </summary>
        /// <returns>The max upgrade level for vehicle.</returns>
        /// <param name="vehicleType">Vehicle type.</param>
        public static int GetMaxUpgradeLevelForVehicle(VehicleType vehicleType)
        {
            // Counts only assets whose names start with upgradeLevel and do not end in the trailer
            // suffix, so the count equals the highest level only when the levels run from 1
            // without gaps.
            UnityEngine.Object[] resourcesObjects = Resources.LoadAll(GetResourcesDirectoryPath(vehicleType));
            string[] namesOfResourcesObjects = resourcesObjects.Select(x => x.name).OrderBy(x => x).ToArray();
            string[] namesOfResourcesObjectsFiltered = namesOfResourcesObjects.Where(x => !x.EndsWith(SettingsLoader.trailerAppendix) && x.StartsWith(filename)).ToArray();
            return namesOfResourcesObjectsFiltered.Length;
        }

        public static bool UpgradeVehicle(VehicleType vehicleType)
        {
            GarageVehicleSerializableParameters params_ = GarageConfigDataManager.Instance.Config.GetSerializableParameters(vehicleType);
            // The limit comes from the stored record, not from GetMaxUpgradeLevelForVehicle; every
            // successful change is saved immediately.
            if (params_.upgradeLevel < params_.maxUpgradeLevel)
            {
                params_.upgradeLevel++;
                GarageConfigDataManager.Instance.SaveGarageConfig();
                return true;
            }

            return false;
        }

        public static bool DowngradeVehicle(VehicleType vehicleType)
        {
            GarageVehicleSerializableParameters params_ = GarageConfigDataManager.Instance.Config.GetSerializableParameters(vehicleType);
            if (params_.upgradeLevel > 0)
            {
                params_.upgradeLevel--;
                GarageConfigDataManager.Instance.SaveGarageConfig();
                return true;
            }

            return false;
        }
    }

}
