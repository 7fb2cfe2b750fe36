/*
 * Coordinates the garage screen. It connects the next and previous buttons, the menu open and
 * close events and two outside vehicle-type events to GarageVehiclesList, and broadcasts
 * GarageVehicleChanged whenever the shown vehicle changes. Setup waits for
 * ApplicationInitialization; it then hides the background if the garage menu is already open,
 * lowers the lightmap mode on slower devices, and fires the static initialized event followed by a
 * vehicle change for the current vehicle. Closing the garage menu stores the shown vehicle type in
 * GarageConfig and saves it, and the next MenuOpened makes the background visible again.
 */
using System;
using UnityEngine;
using Performance;
using Settings;

namespace Garage
{
    public class GarageManager : MonoBehaviour
    {
        public GameObject backgroundGameObject;
        public Button switchCarNextButton;
        public Button switchCarPreviousButton;
        public bool colorPicker;
        static GarageManager instance;
        /// <summary>
        /// Finds and caches the scene's GarageManager on first use; GarageColorsList and
        /// GarageRotation subscribe to its events through this property.
        /// </summary>
        public static GarageManager Instance
        {
            get
            {
                if (instance == null)
                    instance = FindObjectOfType(typeof(GarageManager)) as GarageManager;

                return instance;
            }
        }

        /// <summary>
        /// Static, so listeners can subscribe before any GarageManager exists; each manager raises
        /// it once, after application initialization.
        /// </summary>
        public static System.Action GarageManagerInitialized;
        public System.Action<GarageVehicle> GarageVehicleChanged;
        /// <summary>
        /// When false, the switch buttons stop at the ends of the list, and
        /// CheckSwitchCarButtonsVisibility hides the button that has nothing left to show.
        /// </summary>
        public bool cyclicList = true;

        public static void OnGarageManagerInitialized()
        {
            if (GarageManagerInitialized != null)
                GarageManagerInitialized();
        }

        void Start()
        {
            InitEvents();
        }

        void InitEvents()
        {
            switchCarNextButton.ButtonUp += HandleSwitchCarNextButtonPressed;
            switchCarPreviousButton.ButtonDown += HandleSwitchCarPreviousButtonPressed;
            MenuManager.Instance.MenuOpen += HandleMenuOpen;
            MenuManager.Instance.MenuClose += HandleMenuClose;
            GameSettings.Instance.levelSettings.VehicleTypeChanged += HandleVehicleTypeChangedOutside;
            GarageConfigDataManager.Instance.Config.CurrentGarageVehicleTypeChanged += HandleCurrentGarageVehicleChangedOutside;

            // If initialization has already finished the handler runs now; otherwise it runs on
            // the event and then unsubscribes itself.
            if (ApplicationInitialization.IsInitialized)
                HandleInitializedEvent();
            else
                ApplicationInitialization.InitializedEvent += HandleInitializedEvent;
        }

        void HandleInitializedEvent()
        {
            ApplicationInitialization.InitializedEvent -= HandleInitializedEvent;

            if (backgroundGameObject == null)
                backgroundGameObject = GameObject.Find("Backgrounds");

            if (backgroundGameObject != null && MenuManager.Instance.CurrentMenu)
                HandleMenuOpen(MenuManager.Instance.CurrentMenu);

            // Combined directional lightmaps are replaced by non-directional ones on devices rated
            // Medium_Slow or slower.
            if (DevicePerformance.Instance.ClassSlowerEqual(DevicePerformanceClass.Medium_Slow) && LightmapSettings.lightmapsMode == LightmapsMode.CombinedDirectional)
                LightmapSettings.lightmapsMode = LightmapsMode.NonDirectional;

            OnGarageManagerInitialized();
            // Sending the current vehicle lets listeners such as GarageColorsList and
            // GarageRotation match their state to it.
            OnGarageVehicleChanged(GarageVehiclesList.Instance.CurrentGarageVehicle);
        }

        void OnDestroy()
        {
            GarageConfigDataManager.Instance.Config.CurrentGarageVehicleTypeChanged -= HandleCurrentGarageVehicleChangedOutside;
            if (GameSettings.Instance != null)
                GameSettings.Instance.levelSettings.VehicleTypeChanged -= HandleVehicleTypeChangedOutside;

            if (MenuManager.Instance != null) //null check because we want to unregister outside events
            {
                MenuManager.Instance.MenuClose -= HandleMenuClose;
                MenuManager.Instance.MenuOpen -= HandleMenuOpen;
                MenuManager.Instance.MenuOpened -= HandleMenuOpenedAfterClosingGarage;
            }
        }

        void HandleMenuClose(MenuWindow obj)
        {
            if (obj.name == "Garage")
            {
                // If the type differs from the stored one, this assignment fires
                // CurrentGarageVehicleTypeChanged, which this manager handles in
                // HandleCurrentGarageVehicleChangedOutside.
                GarageConfigDataManager.Instance.Config.CurrentVehicleType = GarageVehiclesList.Instance.CurrentGarageVehicle.vehicleType;
                GarageConfigDataManager.Instance.SaveGarageConfig();
                // The MenuOpened handler runs once: on the next MenuOpened it removes itself and
                // shows the background again.
                if (MenuManager.Instance != null)
                    MenuManager.Instance.MenuOpened += HandleMenuOpenedAfterClosingGarage;
            }
        }

        void HandleMenuOpenedAfterClosingGarage(MenuWindow obj)
        {
            if (MenuManager.Instance != null)
                MenuManager.Instance.MenuOpened -= HandleMenuOpenedAfterClosingGarage;
            if (backgroundGameObject)
                backgroundGameObject.SetActive(true);
        }

        void HandleMenuOpen(MenuWindow obj)
        {
            // The background is hidden only while the garage menu is shown;
            // HandleMenuOpenedAfterClosingGarage brings it back.
            if (obj.name == "Garage" && backgroundGameObject)
                backgroundGameObject.SetActive(false);
        }

        void HandleSwitchCarNextButtonPressed(Button obj)
        {
            // With a cyclic list the step always happens; otherwise it is skipped at the last
            // vehicle.
            if (cyclicList || !GarageVehiclesList.Instance.IsSelectedLast())
            {
                GarageVehiclesList.Instance.ShowNext();
                OnGarageVehicleChanged(GarageVehiclesList.Instance.CurrentGarageVehicle);
            }
        }

        void HandleSwitchCarPreviousButtonPressed(Button obj)
        {
            if (cyclicList || !GarageVehiclesList.Instance.IsSelectedFirst())
            {
                GarageVehiclesList.Instance.ShowPrevious();
                OnGarageVehicleChanged(GarageVehiclesList.Instance.CurrentGarageVehicle);
            }
        }
        
        void CheckSwitchCarButtonsVisibility()
        {
            // For a cyclic list the visibility of the buttons is left as it is.
            if (!cyclicList)
            {
                if (GarageVehiclesList.Instance.IsSelectedFirst())
                    switchCarPreviousButton.gameObject.SetActive(false);
                else
                    switchCarPreviousButton.gameObject.SetActive(true);

                if (GarageVehiclesList.Instance.IsSelectedLast())
                    switchCarNextButton.gameObject.SetActive(false);
                else
                    switchCarNextButton.gameObject.SetActive(true);
            }
        }

        void OnGarageVehicleChanged(GarageVehicle garageVehicle)
        {
            CheckSwitchCarButtonsVisibility();
            if (GarageVehicleChanged != null)
                GarageVehicleChanged(garageVehicle);
        }

        void HandleVehicleTypeChangedOutside(VehicleType vehicleType)
        {
            // Types that are already shown are ignored; a type the list does not contain only logs
            // a warning.
            if (GarageVehiclesList.Instance.CurrentGarageVehicle.vehicleType != vehicleType)
            {
                if (GarageVehiclesList.Instance.TryShowSpecificVehicle(vehicleType))
                    OnGarageVehicleChanged(GarageVehiclesList.Instance.CurrentGarageVehicle);
                else
                    Debug.LogWarning("GarageManager: VehicleType was changed outside to \"" + vehicleType.ToString() + "\" - which is not present in GarageVehiclesList");
            }
        }

        void HandleCurrentGarageVehicleChangedOutside(VehicleType vehicleType)
        {
            // Unlike the settings handler, this one does not skip a type that is already shown,
            // and it passes the vehicle looked up by type instead of CurrentGarageVehicle.
            if (GarageVehiclesList.Instance.TryShowSpecificVehicle(vehicleType))
            {
                OnGarageVehicleChanged(GarageVehiclesList.Instance.GetGarageVehicleOfVehicleType(vehicleType));
            }
            else
            {
                Debug.LogWarning("GarageManager: VehicleType was changed outside to \"" + vehicleType.ToString() + "\" - which is not present in GarageVehiclesList");
            }
        }
    }

}
