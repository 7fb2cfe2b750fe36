/*
 * Represents one selectable garage vehicle: its type, two bodywork materials, camera distance and
 * default color, plus the saved parameters that hold its color id. Setting CurrentColorID writes
 * the id into those parameters and recolors the materials, and Show applies it again each time the
 * vehicle is activated. Awake computes MaxWidth once from the bounds of the child meshes.
 */
using UnityEngine;

namespace Garage
{
    public class GarageVehicle : MonoBehaviour
    {
        public VehicleType vehicleType;
        public Material bodyworkGarage;
        public Material bodyworkGameplay;
        public float cameraZPos;
        public Color defaultColor;
        public GarageVehicleSerializableParameters serializableParameters;

        /// <summary>
        /// Without serializableParameters the getter reports 0 and the setter does nothing, leaving
        /// the materials unchanged too.
        /// </summary>
        public int CurrentColorID
        {
            get
            {
                if (serializableParameters != null)
                    return serializableParameters.currentColorID;
                else
                    return 0;
            }
            set
            {
                if (serializableParameters != null)
                {
                    serializableParameters.currentColorID = value;
                    // Id 0 means the vehicle's own default color; any other id is read from the
                    // GarageColorsList palette, so that list must exist when a nonzero id is set.
                    if (serializableParameters.currentColorID == 0)
                    {
                        if (bodyworkGarage)
                            bodyworkGarage.color = defaultColor;
                        if (bodyworkGameplay)
                            bodyworkGameplay.color = defaultColor;
                    }
                    else
                    {
                        if (bodyworkGarage)
                            bodyworkGarage.color = GarageColorsList.Instance.GetColor(serializableParameters.currentColorID);
                        if (bodyworkGameplay)
                            bodyworkGameplay.color = defaultColor;
                    }
                }
            }
        }

        public float MaxWidth { get; private set; }

        void Awake()
        {
            CalculateMaxWidth();
        }

        public void Show()
        {
            gameObject.SetActive(true);
            CurrentColorID = CurrentColorID; //setter reads CurrentColorID so it updates color
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        void CalculateMaxWidth()
        {
            float maxWidth = 0;
            MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>(); //so it does not find meshFilters in other vehicles
            foreach (MeshFilter meshFilter in meshFilters)
            {
                // Takes the largest half-extent on any axis of each mesh's local bounds, ignoring
                // transforms; for example, extents (1.2, 0.6, 2.4) and (0.9, 0.5, 1.0) give a
                // MaxWidth of 2.4.
                float currentMaxWidth = Mathf.Max(meshFilter.sharedMesh.bounds.extents.x, meshFilter.sharedMesh.bounds.extents.y, meshFilter.sharedMesh.bounds.extents.z);
                if (currentMaxWidth > maxWidth)
                    maxWidth = currentMaxWidth;
            }

            MaxWidth = maxWidth;
        }
    }

}
