using System;
using ParkingGame.Gameplay;
using UnityEngine;

namespace ParkingGame.Cameras
{
    /// <summary>
    /// Switches the game scene's cameras: the outside camera (CarCameras) looks at the point of the
    /// vehicle that the camera position names (Free keeps the point it had, for the player to turn
    /// around it), the cabin camera sits in the cab. The camera buttons (CameraPositionCommand) choose
    /// type and position. While BlockTopView is set, the Center position (the view from above) gives
    /// way to Back. Scene singleton: Instance is null outside the game scene.
    /// </summary>
    public class CameraSettingsManager : MonoBehaviour
    {
        public static CameraSettingsManager Instance { get; private set; }

        public CarCameras carCamera;

        private CameraPositionCommand[] cameraButtons = new CameraPositionCommand[0];

        public CarCameras CarCamera
        {
            get { return carCamera; }
        }

        public CabinCamera CabCamera { get; private set; }

        public CameraType CurrentCamType { get; private set; }

        public RelativeCameraPosition CurrentCameraPosition { get; private set; }

        public bool BlockTopView { get; set; }

        private void Awake()
        {
            Instance = this;
            CurrentCamType = CameraType.Outside;
            CurrentCameraPosition = RelativeCameraPosition.Back;
            if (carCamera == null)
            {
                carCamera = FindObjectOfType<CarCameras>();
            }

            if (GameManager.Instance == null)
            {
                GameManager.InstanceInit += HandleInstanceInit;
            }
            else
            {
                HandleInstanceInit();
            }
        }

        private void Start()
        {
            cameraButtons = FindObjectsOfType<CameraPositionCommand>();
            foreach (CameraPositionCommand command in cameraButtons)
            {
                command.GetComponent<Button>().ButtonUp += HandleCameraButtonUp;
            }
            ApplyCameras();
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
            GameManager.InstanceInit -= HandleInstanceInit;
            if (GameManager.Instance != null)
            {
                GameManager.Instance.VehicleLoaded -= HandleVehicleLoaded;
            }
            foreach (CameraPositionCommand command in cameraButtons)
            {
                if (command != null)
                {
                    command.GetComponent<Button>().ButtonUp -= HandleCameraButtonUp;
                }
            }
        }

        private void HandleInstanceInit()
        {
            GameManager.InstanceInit -= HandleInstanceInit;
            GameManager.Instance.VehicleLoaded += HandleVehicleLoaded;
        }

        /// <summary>
        /// A new vehicle: the outside camera looks at its point for the current position.
        /// </summary>
        private void HandleVehicleLoaded()
        {
            if (carCamera != null)
            {
                carCamera.target = null;
            }
            ApplyCameras();
        }

        private void HandleCameraButtonUp(Button button)
        {
            CameraPositionCommand command = button.GetComponent<CameraPositionCommand>();
            SetCamera(command.cameraType, command.cameraPosition);
        }

        /// <summary>
        /// The cabin camera registers when it wakes; it is shown only in the cabin view.
        /// </summary>
        public void RegisterCabinCam(CabinCamera cabinCamera)
        {
            CabCamera = cabinCamera;
            CabCamera.EnableCamera(CurrentCamType == CameraType.Cabin);
        }

        public void ChangeCameraType(CameraType cameraType)
        {
            SetCamera(cameraType, CurrentCameraPosition);
        }

        public void SetCameraPosition(RelativeCameraPosition cameraPosition)
        {
            SetCamera(CurrentCamType, cameraPosition);
        }

        /// <summary>
        /// Only the outside camera has positions; the cabin camera keeps its place in the cab.
        /// </summary>
        public void SetOutsideCameraPosition(RelativeCameraPosition cameraPosition)
        {
            SetCameraPosition(cameraPosition);
        }

        private void SetCamera(CameraType cameraType, RelativeCameraPosition cameraPosition)
        {
            if (BlockTopView && cameraPosition == RelativeCameraPosition.Center)
            {
                cameraPosition = RelativeCameraPosition.Back;
            }

            bool typeChanged = cameraType != CurrentCamType;
            CurrentCamType = cameraType;
            CurrentCameraPosition = cameraPosition;
            ApplyCameras();

            if (typeChanged)
            {
                OnCameraTypeChange(cameraType);
            }
            OnCameraPositionChanged(cameraPosition, cameraType);
        }

        private void ApplyCameras()
        {
            if (carCamera != null)
            {
                if (carCamera.camera != null)
                {
                    carCamera.camera.enabled = CurrentCamType != CameraType.Cabin;
                }
                if (CurrentCameraPosition != RelativeCameraPosition.Free || carCamera.target == null)
                {
                    carCamera.target = VehicleTarget(CurrentCameraPosition);
                }
            }

            if (CabCamera != null)
            {
                CabCamera.EnableCamera(CurrentCamType == CameraType.Cabin);
            }
        }

        /// <summary>
        /// The vehicle's sensor at the position, or the vehicle itself when it has none there.
        /// </summary>
        private static Transform VehicleTarget(RelativeCameraPosition cameraPosition)
        {
            if (GameManager.Instance == null || GameManager.Instance.Vehicle == null)
            {
                return null;
            }

            foreach (CarProximitySensor sensor in GameManager.Instance.Vehicle.Sensors)
            {
                if (sensor.relativePosition == cameraPosition)
                {
                    return sensor.transform;
                }
            }
            return GameManager.Instance.Vehicle.transform;
        }

        public event Action<CameraType> cameraTypeChange;

        private void OnCameraTypeChange(CameraType cameraType)
        {
            if (cameraTypeChange != null)
            {
                cameraTypeChange(cameraType);
            }
        }

        public event Action<RelativeCameraPosition, CameraType> CameraPositionChanged;

        private void OnCameraPositionChanged(RelativeCameraPosition cameraPosition, CameraType cameraType)
        {
            if (CameraPositionChanged != null)
            {
                CameraPositionChanged(cameraPosition, cameraType);
            }
        }

        /// <summary>
        /// The outside camera's position and yaw, kept to put the camera back after a cut scene.
        /// </summary>
        public class OutsideCameraSettings
        {
            public RelativeCameraPosition cameraPosition;
            public float yawAngle;
        }

        /// <summary>
        /// The outside camera as it was when the last bus stop turned it.
        /// </summary>
        public OutsideCameraSettings LastOutsideCameraSettings { get; private set; }

        /// <summary>
        /// At a bus stop the outside camera turns 90 degrees to the bus's door.
        /// </summary>
        public void SetCameraForBusStop()
        {
            LastOutsideCameraSettings = new OutsideCameraSettings();
            LastOutsideCameraSettings.cameraPosition = CurrentCameraPosition;
            LastOutsideCameraSettings.yawAngle = carCamera.yawAngle;
            carCamera.yawAngle = 90;
        }

        /// <summary>
        /// Puts the outside camera where the settings say, whatever was chosen meanwhile.
        /// </summary>
        public void ForceCameraPosition(OutsideCameraSettings settings)
        {
            carCamera.yawAngle = settings.yawAngle;
            SetCamera(CameraType.Outside, settings.cameraPosition);
        }
    }
}
