/*
 * Builds a palette from the child objects of this component's transform, giving each child's
 * GarageColor its child index as its id, and animates one indicator toward the selected swatch. A
 * button press moves the indicator, stores the id on the current garage vehicle and raises
 * GarageVehicleColorChanged. A vehicle change from GarageManager replaces swatch 0 with that
 * vehicle's default color and moves the indicator to the id the vehicle has stored. When
 * GarageManager has colorPicker off, Start deactivates both the indicator and the whole list.
 */
using System;
using UnityEngine;

namespace Garage
{
    public class GarageColorsList : MonoBehaviour
    {
        static GarageColorsList instance;
        /// <summary>
        /// Looks up the first GarageColorsList in the scene on first use and caches it; the result
        /// is null if the scene has none.
        /// </summary>
        public static GarageColorsList Instance
        {
            get
            {
                if (instance == null)
                    instance = FindObjectOfType(typeof(GarageColorsList)) as GarageColorsList;
                return instance;
            }
        }
        public GameObjectAnimation currentColorIndicatorAnimation;
        public System.Action<int> GarageVehicleColorChanged;
        
        GarageColor[] garageColors;

        /// <summary>
        /// Indexes garageColors directly, so id must be from 0 to the child count minus one, and
        /// the array exists only after Awake.
        /// </summary>
        public Color GetColor(int id)
        {
            return garageColors[id].ColorValue;
        }

        void Awake()
        {
            // Array size and ids follow child order, so reordering the children in the hierarchy
            // changes which id maps to which color.
            garageColors = new GarageColor[transform.childCount];
            for (int i = 0; i < garageColors.Length; i++)
            {
                garageColors[i] = transform.GetChild(i).GetComponent<GarageColor>();
                garageColors[i].Init(i);
                garageColors[i].GarageColorButtonPressed += HandleGarageColorButtonPressed;
            }
        }

        void Start()
        {
            InitParams();
        }

        void InitParams()
        {
            if (GarageManager.Instance.colorPicker)
            {
                GarageManager.Instance.GarageVehicleChanged += HandleGarageVehicleChange;
                // Applies the stored id at startup; this also writes it back to the vehicle and
                // raises GarageVehicleColorChanged.
                HandleGarageColorButtonPressed(GarageVehiclesList.Instance.CurrentGarageVehicle.CurrentColorID);
            }
            else
            {
                currentColorIndicatorAnimation.gameObject.SetActive(false);
                gameObject.SetActive(false);
            }
        }

        void OnDestroy()
        {
            if (GarageManager.Instance != null)
                GarageManager.Instance.GarageVehicleChanged -= HandleGarageVehicleChange;

            for (int i = 0; i < garageColors.Length; i++)
            {
                if (garageColors[i] != null)
                    garageColors[i].GarageColorButtonPressed -= HandleGarageColorButtonPressed;
            }
        }

        void HandleGarageVehicleChange(GarageVehicle garageVehicle)
        {
            // Swatch 0 stands for the vehicle's own default color, so it is refreshed for each
            // vehicle before the indicator moves.
            garageColors[0].ColorValue = garageVehicle.defaultColor;
            MoveCurrentColorIndicator(garageVehicle.CurrentColorID);
        }

        void HandleGarageColorButtonPressed(int id)
        {
            MoveCurrentColorIndicator(id);
            GarageVehiclesList.Instance.CurrentGarageVehicle.CurrentColorID = id;
            OnGarageVehicleColorChanged(id);
        }

        void OnGarageVehicleColorChanged(int id)
        {
            if (GarageVehicleColorChanged != null)
                GarageVehicleColorChanged.Invoke(id);
        }

        void MoveCurrentColorIndicator(int id)
        {
            currentColorIndicatorAnimation.Stop();
            // Starting from the indicator's present position lets a new move interrupt a running
            // one without a jump; z is kept so that only x and y follow the swatch.
            currentColorIndicatorAnimation.animationData[0].positionFrom = currentColorIndicatorAnimation.transform.localPosition;
            Vector3 localPosition = garageColors[id].transform.localPosition;
            localPosition.z = currentColorIndicatorAnimation.transform.localPosition.z;
            currentColorIndicatorAnimation.animationData[0].positionTo = localPosition;
            currentColorIndicatorAnimation.Play();
        }
    }

}
