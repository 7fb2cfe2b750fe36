using UnityEngine;

namespace Garage
{
    /// <summary>
    /// The garage's vehicles, its GarageVehicle children in order, one shown at a time. Each vehicle
    /// keeps its parameters in the garage config; the list starts on the config's current vehicle
    /// type, or on its first vehicle when that type is not in the list.
    /// </summary>
    public class GarageVehiclesList : MonoBehaviour
    {
        static GarageVehiclesList instance;
        public static GarageVehiclesList Instance
        {
            get
            {
                if (instance == null)
                    instance = FindObjectOfType(typeof(GarageVehiclesList)) as GarageVehiclesList;
                return instance;
            }
        }

        GarageVehicle[] garageVehicles;
        int currentIndex;

        public GarageVehicle CurrentGarageVehicle
        {
            get
            {
                return garageVehicles[currentIndex];
            }
        }

        void Awake()
        {
            garageVehicles = GetComponentsInChildren<GarageVehicle>(true);
            GarageConfig config = GarageConfigDataManager.Instance.Config;
            foreach (GarageVehicle garageVehicle in garageVehicles)
                garageVehicle.serializableParameters = config.GetSerializableParameters(garageVehicle.vehicleType);
            currentIndex = Mathf.Max(IndexOf(config.CurrentVehicleType), 0);
        }

        /// <summary>
        /// Shows the current vehicle once every object is awake, since showing it paints it with a
        /// colour of the GarageColorsList.
        /// </summary>
        void Start()
        {
            for (int i = 0; i < garageVehicles.Length; i++)
            {
                if (i == currentIndex)
                    garageVehicles[i].Show();
                else
                    garageVehicles[i].Hide();
            }
        }

        public bool IsSelectedFirst()
        {
            return currentIndex == 0;
        }

        public bool IsSelectedLast()
        {
            return currentIndex == garageVehicles.Length - 1;
        }

        /// <summary>
        /// Next after the last is the first.
        /// </summary>
        public void ShowNext()
        {
            ShowAt((currentIndex + 1) % garageVehicles.Length);
        }

        public void ShowPrevious()
        {
            ShowAt((currentIndex + garageVehicles.Length - 1) % garageVehicles.Length);
        }

        public bool TryShowSpecificVehicle(VehicleType vehicleType)
        {
            int index = IndexOf(vehicleType);
            if (index < 0)
                return false;

            ShowAt(index);
            return true;
        }

        public GarageVehicle GetGarageVehicleOfVehicleType(VehicleType vehicleType)
        {
            int index = IndexOf(vehicleType);
            return index < 0 ? null : garageVehicles[index];
        }

        int IndexOf(VehicleType vehicleType)
        {
            for (int i = 0; i < garageVehicles.Length; i++)
            {
                if (garageVehicles[i].vehicleType == vehicleType)
                    return i;
            }
            return -1;
        }

        void ShowAt(int index)
        {
            if (index == currentIndex)
                return;

            garageVehicles[currentIndex].Hide();
            currentIndex = index;
            garageVehicles[currentIndex].Show();
        }
    }

}
