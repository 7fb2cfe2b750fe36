/*
 * Drives the in-cab view: when a vehicle is loaded, the rig is parented to it, the cabin camera is
 * placed from the vehicle's camera settings, and the mirror cameras are positioned or disabled.
 * angleX and angleY are target pitch and yaw; Update eases the camera toward them each frame, so
 * other code such as touch panning only writes the targets. On game finish, restart or level
 * preload the rig is unparented so it stops following the vehicle. It registers itself with
 * CameraSettingsManager in Awake; the nested serializable classes hold mirror references and
 * placement data.
 */
using ParkingGame.Gameplay;
using ParkingGame.VehicleSettings;

using UnityEngine;

namespace ParkingGame.Cameras
{
    public class CabinCamera : MonoBehaviour
    {
        /// <summary>
        /// Target pitch in degrees, set from the sensor rotation on placement and eased toward by
        /// Update.
        /// </summary>
        public float angleX;

        public float angleY;

        public Transform cabCam;
        /// <summary>
        /// Lerp rate per second; higher values close the gap to the target angles faster.
        /// </summary>
        private float angleSpeed = 3f;

        public MirrorCameras mirrorCameras;

        /// <summary>
        /// Filled from cabCam in Awake, so any inspector value would be overwritten.
        /// </summary>
        [HideInInspector]
        public Camera camera;

        private void Awake()
        {
            // cabCam must be assigned in the inspector and carry a Camera component.
            camera = cabCam.GetComponent<Camera>();
            CameraSettingsManager.Instance.RegisterCabinCam(this);

            // GameManager.Instance must exist at Awake; three events share HandleGameFinished, and
            // OnDestroy removes them only if the instance still exists.
            GameManager.Instance.VehicleLoaded += HandleCarLoaded;
            GameManager.Instance.GameFinished += HandleGameFinished;
            GameManager.Instance.GameRestart += HandleGameFinished;
            GameManager.Instance.LevelPreload += HandleGameFinished;
        }

        private void OnDestroy()
        {
            if (GameManager.Instance != null)
            {
                GameManager.Instance.VehicleLoaded -= HandleCarLoaded;
                GameManager.Instance.GameFinished -= HandleGameFinished;
                GameManager.Instance.GameRestart -= HandleGameFinished;
                GameManager.Instance.LevelPreload -= HandleGameFinished;
            }
        }

        /// <summary>
        /// Enabling turns on every assigned mirror, including ones PlaceCabinCamera disabled for a
        /// vehicle without mirrors.
        /// </summary>
        public void EnableCamera(bool enable)
        {
            camera.enabled = enable;

            // Unity's bool conversion treats an unassigned or destroyed camera as false, so empty
            // slots are skipped.
            if (mirrorCameras.leftMirror)
            {
                mirrorCameras.leftMirror.enabled = enable;
            }

            if (mirrorCameras.rightMirror)
            {
                mirrorCameras.rightMirror.enabled = enable;
            }

            if (mirrorCameras.middleMirror)
            {
                mirrorCameras.middleMirror.enabled = enable;
            }
        }

        private void HandleCarLoaded()
        {
            PlaceCabinCamera(VehicleSettingsManager.Instance.CurrentVehicleSettings.CameraSettings);
        }

        public void PlaceCabinCamera(CarCameraSettings cameraPlacement)
        {
            // With no vehicle loaded nothing is moved and the previous placement stays.
            if (GameManager.Instance.Vehicle != null)
            {
                // Resetting the local transform after parenting puts the rig at the vehicle's
                // origin, so the offsets below are relative to the vehicle.
                transform.parent = GameManager.Instance.Vehicle.transform;
                transform.localRotation = Quaternion.identity;
                transform.localPosition = Vector3.zero;
                transform.localScale = Vector3.one;

                cabCam.localRotation = Quaternion.Euler(cameraPlacement.CabCameraPlacement.CabSensorOffset.Rotation);
                cabCam.localPosition = cameraPlacement.CabCameraPlacement.CabSensorOffset.Position;
                // Targets start at the sensor rotation so Update does not turn the camera away
                // from the placement just set.
                angleX = cameraPlacement.CabCameraPlacement.CabSensorOffset.Rotation.x;
                angleY = cameraPlacement.CabCameraPlacement.CabSensorOffset.Rotation.y;

                if (mirrorCameras.leftMirror != null)
                {
                    if (cameraPlacement.UseMirrors)
                    {
                        // The left mirror reflects the shared placement across the vehicle's x
                        // axis, e.g. position (0.9, 1.2, 0.5) with rotation (0, 160, 5) becomes
                        // (-0.9, 1.2, 0.5) with (0, -160, -5).
                        Vector3 position = cameraPlacement.CabCameraPlacement.MirrorPlacement.Position;
                        position.x = -position.x;

                        Vector3 rotation = cameraPlacement.CabCameraPlacement.MirrorPlacement.Rotation;
                        rotation.y = -rotation.y;
                        rotation.z = -rotation.z;

                        mirrorCameras.leftMirror.transform.localPosition = position;
                        mirrorCameras.leftMirror.transform.localRotation = Quaternion.Euler(rotation);
                    }
                    else
                    {
                        mirrorCameras.leftMirror.enabled = false;
                    }
                }

                if (mirrorCameras.rightMirror != null)
                {
                    if (cameraPlacement.UseMirrors)
                    {
                        mirrorCameras.rightMirror.transform.localPosition = cameraPlacement.CabCameraPlacement.MirrorPlacement.Position;
                        mirrorCameras.rightMirror.transform.localRotation = Quaternion.Euler(cameraPlacement.CabCameraPlacement.MirrorPlacement.Rotation);
                    }
                    else
                    {
                        mirrorCameras.rightMirror.enabled = false;
                    }
                }

                if (mirrorCameras.middleMirror != null)
                {
                    // The middle mirror needs both UseMirrors and UseMiddleMirror.
                    if (cameraPlacement.UseMirrors && cameraPlacement.UseMiddleMirror)
                    {
                        mirrorCameras.middleMirror.transform.localPosition = cameraPlacement.CabCameraPlacement.MirrorPlacementMiddle.Position;
                        mirrorCameras.middleMirror.transform.localRotation = Quaternion.Euler(cameraPlacement.CabCameraPlacement.MirrorPlacementMiddle.Rotation);
                    }
                    else
                    {
                        mirrorCameras.middleMirror.enabled = false;
                    }
                }
            }
        }

        private void HandleGameFinished()
        {
            // Unparenting also means destroying the vehicle object no longer destroys this rig
            // with it.
            transform.parent = null;
        }

        private void Update()
        {
            // The Vector2 converts with z = 0, so roll always eases back to zero; the time-scaled
            // lerp gives an eased approach rather than a fixed-duration turn.
            cabCam.localRotation = Quaternion.Lerp(cabCam.localRotation, Quaternion.Euler(new Vector2(angleX, angleY)), Time.deltaTime * angleSpeed);
        }

        /// <summary>
        /// Set in the inspector; any slot may be left empty.
        /// </summary>
        [System.Serializable]
        public class MirrorCameras
        {
            public Camera leftMirror;
            public Camera rightMirror;
            public Camera middleMirror;
        }

        /// <summary>
        /// The parameterless constructor gives fresh TransformValue instances, so no placement
        /// starts null.
        /// </summary>
        [System.Serializable]
        public class CamerasPlacement
        {
            public TransformValue cabSensorOffset;
            public TransformValue mirrorPlacement;
            public TransformValue mirrorPlacementMiddle = new TransformValue();

            public CamerasPlacement() : this(new TransformValue(), new TransformValue()) { }

            public CamerasPlacement(TransformValue cabSensorOffset, TransformValue mirrorPlacement)
            {
                this.cabSensorOffset = cabSensorOffset;
                this.mirrorPlacement = mirrorPlacement;
            }

            public TransformValue CabSensorOffset { get { return cabSensorOffset; } }
            public TransformValue MirrorPlacement { get { return mirrorPlacement; } }
            public TransformValue MirrorPlacementMiddle { get { return mirrorPlacementMiddle; } }
        }
    }
}
