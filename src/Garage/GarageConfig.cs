/*
 * Holds the persisted garage state: the current vehicle type, and one parameter record per type,
 * created the first time that type is requested. Assigning CurrentVehicleType raises
 * CurrentGarageVehicleTypeChanged, while the lower-case currentVehicleType property sets the same
 * value without any event.
 */
using System;
using System.Collections.Generic;

namespace Garage
{

    public class GarageConfig
    {
        public GarageConfig()
        {
            // Every new config starts with an empty table and NotSet as the current type.
            if (vehiclesParameters == null)
                vehiclesParameters = new Dictionary<VehicleType, GarageVehicleSerializableParameters>();

            currentVehicleType = VehicleType.NotSet;
        }

        public Dictionary<VehicleType, GarageVehicleSerializableParameters> vehiclesParameters { get; set; }
        public VehicleType currentVehicleType { get; set; }

        public VehicleType CurrentVehicleType
        {
            get
            {
                return currentVehicleType;
            }
            set
            {
                // Only a real change fires the event; assigning the type that is already current
                // does nothing.
                if (currentVehicleType != value)
                {
                    currentVehicleType = value;
                    OnCurrenGarageVehicleTypeChanged(value);
                }
            }
        }

        public event Action<VehicleType> CurrentGarageVehicleTypeChanged;

        void OnCurrenGarageVehicleTypeChanged(VehicleType vehicleType)
        {
            if (CurrentGarageVehicleTypeChanged != null)
                CurrentGarageVehicleTypeChanged(vehicleType);
        }

        public GarageVehicleSerializableParameters GetSerializableParameters(VehicleType vehicleType)
        {
            GarageVehicleSerializableParameters parameters;
            // A type with no record gets a new one that is stored in the table, so later calls
            // return that same object and edits to it stay in the config.
            if (!vehiclesParameters.TryGetValue(vehicleType, out parameters))
            {
                parameters = new GarageVehicleSerializableParameters(vehicleType);
                vehiclesParameters.Add(vehicleType, parameters);
            }

            return parameters;
        }

        public override string ToString ()
        {
            // Lists the current type, then one line per table entry; counter ends equal to the
            // number of entries.
            string str = "[GARAGE CONFIG]\nCurrentVehicleType: " + currentVehicleType;

            string add = string.Empty;
            int counter = 0;
            foreach (var kvp in vehiclesParameters)
            {
                counter++;
                add += "\n" + kvp.Key.ToString() + ": " + kvp.Value.ToString();
            }

            return str + ", Vehicles Count: " + counter + add;
        }
    }

}
