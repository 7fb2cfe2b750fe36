/*
 * Turns touches on a touch surface into camera control: any new touch switches to the free
 * position unless the bonnet view is active, a pinch with the first two touches changes the follow
 * distance, and a single drag, or one by a third finger, pans either the cabin camera's target
 * angles or the outside camera's yaw and pitch. Active touches are kept in arrival order, the
 * first two being the pinch pair. Ending or cancelling a touch resets the cabin targets from the
 * vehicle's settings, drops the touch and raises CameraMoved. Instance finds the scene object
 * lazily.
 */
using System.Collections.Generic;

using UnityEngine;

using ParkingGame.VehicleSettings;

namespace ParkingGame.Cameras
{
    public class CameraFreeMove : TouchSurface
    {
        private List<ObserverTouch> touches = new List<ObserverTouch>();

        /// <summary>
        /// Cabin pitch limits in degrees; positive Euler x tilts down, so the range allows more
        /// downward than upward tilt.
        /// </summary>
        public static float cabinPanXMax = 35;
        public static float cabinPanXMin = -15;

        public static float cabinPanYMax = 40;
        public static float cabinPanYMin = -40;

        public static float pitchAngleChangeSpeed = 2;

        public static float angleChangeSpeed = 6;

        /// <summary>
        /// Lerp rate per second for pinch zoom.
        /// </summary>
        public static float distanceChangeSpeed = 0.8f;

        public CarCameras carCamera;

        public CabinCamera cabinCamera;

        private Vector3 deltaPosition;

        /// <summary>
        /// Squared spread of the first two touches at the previous update, compared with the
        /// current one to get the pinch delta.
        /// </summary>
        private float lastSqrMagnitude;

        private static CameraFreeMove instance;

        /// <summary>
        /// Per-event cap on each axis of the scaled drag delta.
        /// </summary>
        private float maxCameraRotationIncrease = 30;

        /// <summary>
        /// Searched again with FindObjectOfType on each access while no object has been found.
        /// </summary>
        public static CameraFreeMove Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType(typeof(CameraFreeMove)) as CameraFreeMove;
                }

                return instance;
            }
        }

        protected override void Start()
        {
            base.Start();
            // Inspector references take priority; the lookups run only when nothing was assigned.
            if (carCamera == null)
            {
                carCamera = CameraSettingsManager.Instance.CarCamera;
            }

            if (cabinCamera == null)
            {
                cabinCamera = FindObjectOfType(typeof(CabinCamera)) as CabinCamera;
            }
        }

        public override void HandleColliderBeginMove(ObserverTouch touch)
        {
            base.HandleColliderBeginMove(touch);

            touches.Add(touch);

            if (CameraSettingsManager.Instance != null && CameraSettingsManager.Instance.CurrentCameraPosition != RelativeCameraPosition.Bonnet)
            {
                CameraSettingsManager.Instance.SetCameraPosition(RelativeCameraPosition.Free);
            }

            // Records the starting spread when the second finger lands, so the first pinch update
            // has no jump.
            if (touches.Count == 2)
            {
                lastSqrMagnitude = (touches[1].position - touches[0].position).sqrMagnitude;
            }
        }

        public override void HandleColliderMoving(ObserverTouch touch)
        {
            // The delta is scaled by 10, each axis clamped to ±30, then y inverted, e.g. (4, -1)
            // becomes (30, 10).
            deltaPosition = touch.deltaWorldPosition * 10;

            // smoothening
            deltaPosition.x = Mathf.Clamp(deltaPosition.x, -maxCameraRotationIncrease, maxCameraRotationIncrease);
            deltaPosition.y = Mathf.Clamp(deltaPosition.y, -maxCameraRotationIncrease, maxCameraRotationIncrease);

            deltaPosition.y = -deltaPosition.y;

            if (PlayerInput.Instance.ReverseSteering)
            {
                deltaPosition.x = deltaPosition.x * -1;
            }

            // Moving either of the first two touches is a pinch and returns before the base
            // handler runs.
            if (touches.Count > 1)
            {
                ObserverTouch t1 = touches[0];
                ObserverTouch t2 = touches[1];

                if (t2 == touch || t1 == touch)
                {
                    float mag = (t1.position - t2.position).sqrMagnitude;
                    // Each 100 units of squared spread change the distance by one, so spreading
                    // from 10000 to 10400 targets distance - 4, clamped to the limits and then
                    // eased in.
                    carCamera.distance = Mathf.Lerp(carCamera.distance, Mathf.Clamp(carCamera.distance + (lastSqrMagnitude - mag) / 100, carCamera.distanceMin, carCamera.distanceMax), Time.deltaTime * distanceChangeSpeed);
                    carCamera.OnDistanceChanged(false);
                    lastSqrMagnitude = mag;
                    return;
                }
                else
                {
                    if (cabinCamera != null && CameraSettingsManager.Instance != null && CameraSettingsManager.Instance.CurrentCamType == CameraType.Cabin)
                    {
                        // Cabin panning uses a tenth of the delta and the static limits; outside
                        // yaw and pitch get a third with no clamp here.
                        cabinCamera.angleY = Mathf.Clamp(cabinCamera.angleY + deltaPosition.x / 10, cabinPanYMin, cabinPanYMax);
                        cabinCamera.angleX = Mathf.Clamp(cabinCamera.angleX + deltaPosition.y / 10, cabinPanXMin, cabinPanXMax);
                    }
                    else
                    {
                        carCamera.yawAngle += deltaPosition.x / 3;
                        carCamera.pitchAngle += deltaPosition.y / 3;
                    }
                }
            }
            else
            {
                if (cabinCamera != null && CameraSettingsManager.Instance != null && CameraSettingsManager.Instance.CurrentCamType == CameraType.Cabin)
                {
                    cabinCamera.angleY = Mathf.Clamp(cabinCamera.angleY + deltaPosition.x / 10, cabinPanYMin, cabinPanYMax);
                    cabinCamera.angleX = Mathf.Clamp(cabinCamera.angleX + deltaPosition.y / 10, cabinPanXMin, cabinPanXMax);
                }
                else
                {
                    carCamera.yawAngle += deltaPosition.x / 3;
                    carCamera.pitchAngle += deltaPosition.y / 3;
                }
            }

            base.HandleColliderMoving(touch);
        }

        public override void HandleColliderEndMove(ObserverTouch touch)
        {
            base.HandleColliderEndMove(touch);

            // Releasing a touch snaps the cabin targets back to the sensor rotation, and
            // CabinCamera's Update then eases the view back.
            if (cabinCamera != null)
            {
                cabinCamera.angleX = VehicleSettingsManager.Instance.CurrentVehicleSettings.CameraSettings.CabCameraPlacement.CabSensorOffset.Rotation.x;
                cabinCamera.angleY = VehicleSettingsManager.Instance.CurrentVehicleSettings.CameraSettings.CabCameraPlacement.CabSensorOffset.Rotation.y;
            }

            touches.Remove(touch);
            OnCameraMoved();
        }

        public override void HandleColliderTouchCancel(ObserverTouch touch)
        {
            base.HandleColliderTouchCancel(touch);
            HandleColliderEndMove(touch);
        }

        public event System.Action CameraMoved;

        private void OnCameraMoved()
        {
            if (CameraMoved != null)
            {
                CameraMoved();
            }
        }
    }
}
