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

        public GarageVehicleSerializableParameters(VehicleType vehicleType)
        {
            this.vehicleType = vehicleType;
        }

        public override string ToString()
        {
            return "colour " + currentColorID + ", upgrade " + upgradeLevel + "/" + maxUpgradeLevel;
        }
    }
}
