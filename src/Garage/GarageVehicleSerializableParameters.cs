using System;

namespace Garage
{
    /// <summary>
    /// What the garage keeps of one vehicle between sessions: its colour and its upgrade level.
    /// </summary>
    [Serializable]
    public class GarageVehicleSerializableParameters
    {
        public VehicleType vehicleType;
        public int currentColorID;
        public int upgradeLevel;
        public int maxUpgradeLevel;

        public GarageVehicleSerializableParameters()
        {
        }

        /// <summary>
        /// A vehicle new to the garage starts at its stock settings, upgradable to as many levels as
        /// it has upgrade settings.
        /// </summary>
        public GarageVehicleSerializableParameters(VehicleType vehicleType)
        {
            this.vehicleType = vehicleType;
            maxUpgradeLevel = GarageUpgrades.GetMaxUpgradeLevelForVehicle(vehicleType);
        }

        public override string ToString()
        {
            return "colour " + currentColorID + ", upgrade " + upgradeLevel + "/" + maxUpgradeLevel;
        }
    }
}
