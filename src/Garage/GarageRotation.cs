/*
 * Spins either the outside camera's parent or the platform's parent around the vertical axis every
 * LateUpdate; Awake picks which one from rotableObject. Without a touch the rotation eases back
 * toward a slow idle spin. Touch-down switches the per-frame delegate to follow the horizontal
 * drag speed, and touch-up or cancel switches it back. It can also animate the outside camera
 * along its local z to each vehicle's cameraZPos, once at start and again on every
 * GarageVehicleChanged.
 */
using System;
using UnityEngine;

namespace Garage
{
    public class GarageRotation : TouchSurface
    {
        public enum RotableObjects
        {
            None,
            OutsideCamera,
            Platform
        }

        /// <summary>
        /// The Transform rotated each frame; it is null when rotableObject is None, and in that
        /// case the NOP delegate is the only one that leaves it untouched.
        /// </summary>
        Transform trans;
        Vector3 axis;
        /// <summary>
        /// Degrees applied per frame; the sign sets the direction of turn about axis.
        /// </summary>
        float platformRotationAngle;
        ObserverTouch touch;
        public GarageRotation.RotableObjects rotableObject;
        public Transform outsideCameraParent;
        public Transform platformParent;
        private float maxAngle = 10f;
        private float defaultAngle = 0.15f;
        /// <summary>
        /// Per-frame strategy that the touch handlers swap: NOP, idle easing, or following the
        /// drag.
        /// </summary>
        private Action<ObserverTouch> AngleCalculationMethod;
        /// <summary>
        /// -1 means no earlier touch x is known, so the first frame of a drag only records a
        /// position.
        /// </summary>
        private float lastTouchPos = -1f;
        public bool switchRotationDirection;
        public bool zoomCamera = true;
        public float targetCarViewportWidth = 0.8f;
        public Camera outsideCamera;
        public Transform platformObject;

        protected override void Awake()
        {
            base.Awake();
            platformRotationAngle = defaultAngle;
            // This switch flips the sign of the axis, which reverses every rotation, the idle spin
            // included.
            if (switchRotationDirection)
                axis = Vector3.up;
            else
                axis = Vector3.down;

            switch (rotableObject)
            {
                case GarageRotation.RotableObjects.None:
                    {
                        platformRotationAngle = 0;
                        trans = null;
                        AngleCalculationMethod = NOP;
                    }
                    break;
                case GarageRotation.RotableObjects.OutsideCamera:
                    {
                        trans = outsideCameraParent;
                        AngleCalculationMethod = NoTouchAngleCalculation;
                    }
                    break;
                case GarageRotation.RotableObjects.Platform:
                    {
                        trans = platformParent;
                        AngleCalculationMethod = NoTouchAngleCalculation;
                    }
                    break;
            }

            // Subscribing in Awake needs GarageManager.Instance to find a GarageManager in the
            // scene.
            if (zoomCamera)
                GarageManager.Instance.GarageVehicleChanged += ZoomCamera;
        }

        protected override void Start()
        {
            base.Start();
            if (zoomCamera)
            {
                Debug.Log(GarageVehiclesList.Instance.CurrentGarageVehicle.name);
                ZoomCamera(GarageVehiclesList.Instance.CurrentGarageVehicle);
            }
        }

        void LateUpdate()
        {
            AngleCalculationMethod.Invoke(touch);
        }

        void OnDestroy()
        {
            if (GarageManager.Instance != null)
                GarageManager.Instance.GarageVehicleChanged -= ZoomCamera;
        }

        /// <summary>
        /// Converts the drag distance into tenths of the screen width, each tenth worth maxAngle
        /// degrees, then clamps the result. Example: on a 1000 pixel wide screen a 50 pixel drag is
        /// 0.5 tenths, giving 5 degrees; a 200 pixel drag gives 20, which is clamped to 10.
        /// </summary>
        float CalculateAngle(float delta)
        {
            float screenTenths = Mathf.Abs(delta) / (Screen.width / 10f);
            float angle = screenTenths * maxAngle;

            return Mathf.Clamp(angle, defaultAngle, maxAngle);
        }

        void NoTouchAngleCalculation(ObserverTouch touch)
        {
            lastTouchPos = -1;
            // Each frame closes 4 percent of the gap to the 0.15 degree idle speed, so a fast spin
            // slows gradually; from 10 degrees the next frame turns about 9.61. Resetting
            // lastTouchPos makes the next drag start fresh.
            platformRotationAngle = Mathf.Lerp(platformRotationAngle, defaultAngle, 0.04f);
            trans.Rotate(axis, platformRotationAngle);
        }

        void TouchAngleCalculation(ObserverTouch touch)
        {
            if (lastTouchPos > 0)
            {
                float deltaX = touch.position.x - lastTouchPos;
                float angle = CalculateAngle(deltaX);

                // A drag larger than 0.1 per frame moves the speed 20 percent of the way toward
                // the clamped angle, signed by the drag direction; smaller movement eases the
                // speed toward 0, so the spin stops while the finger rests.
                if (deltaX > 0.1f)
                    platformRotationAngle = Mathf.Lerp(platformRotationAngle, angle, 0.2f);
                else if (deltaX < -0.1f)
                    platformRotationAngle = Mathf.Lerp(platformRotationAngle, -angle, 0.2f);
                else
                    platformRotationAngle = Mathf.Lerp(platformRotationAngle, 0f, 0.2f);
            }
            // Recorded after the check so that the next frame measures its own delta from this
            // position.
            lastTouchPos = touch.position.x;
            trans.Rotate(axis, platformRotationAngle);
        }

        private void NOP(ObserverTouch ot)
        {
        }

        public override void HandleColliderMoving(ObserverTouch touch)
        {
            base.HandleColliderMoving(touch);
            // Only the latest touch is kept; LateUpdate passes it to the current delegate.
            this.touch = touch;
        }

        public override void HandleColliderTouchDown(ObserverTouch touch)
        {
            base.HandleColliderTouchDown(touch);
            if (rotableObject == GarageRotation.RotableObjects.None)
                AngleCalculationMethod = NOP;
            else
                AngleCalculationMethod = TouchAngleCalculation;
            this.touch = touch;
        }

        public override void HandleColliderTouchUp(ObserverTouch touch)
        {
            base.HandleColliderTouchUp(touch);
            if (rotableObject == GarageRotation.RotableObjects.None)
                AngleCalculationMethod = NOP;
            else
                AngleCalculationMethod = NoTouchAngleCalculation;
            touch = null;
        }

        public override void HandleColliderTouchCancel(ObserverTouch touch)
        {
            base.HandleColliderTouchCancel(touch);
            if (rotableObject == GarageRotation.RotableObjects.None)
                AngleCalculationMethod = NOP;
            else
                AngleCalculationMethod = NoTouchAngleCalculation;
            touch = null;
        }

        /// <summary>
        /// Stops any running camera animation and starts a new one from the present local position
        /// to cameraZPos along local z, so x and y end at zero. Without a GameObjectAnimation on
        /// the camera nothing moves.
        /// </summary>
        public void ZoomCamera(GarageVehicle garageVehicle)
        {
            GameObjectAnimation animation = outsideCamera.GetComponent<GameObjectAnimation>();
            if (animation)
                animation.Stop();
            float zPos = garageVehicle.cameraZPos;
            Vector3 desiredPosition = zPos * Vector3.forward;
            if (animation)
            {
                animation.Stop();
                animation.animationData[0].positionFrom = outsideCamera.transform.localPosition;
                animation.animationData[0].positionTo = desiredPosition;
                animation.Play();
            }
        }

        private void ZoomCameraOld(GarageVehicle garageVehicle)
        {
            if (PlacementManager.Instance.Cam == null)
                return;

            GameObjectAnimation animation = outsideCamera.GetComponent<GameObjectAnimation>();
            if (animation)
                animation.Stop();

            Vector3 posA = garageVehicle.transform.position + outsideCamera.transform.right * garageVehicle.MaxWidth;
            Vector3 posB = garageVehicle.transform.position - outsideCamera.transform.right * garageVehicle.MaxWidth;
            Vector3 posBViewported = outsideCamera.WorldToViewportPoint(posB);
            float dif = Mathf.Abs(outsideCamera.WorldToViewportPoint(posA).x - posBViewported.x);
            float dist = Vector3.Distance(outsideCamera.transform.position, garageVehicle.transform.position);
            float targetCarViewportWidthCorrected = targetCarViewportWidth * (Screen.width / Screen.height) / (4f / 3f);
            float newDist = dist * dif / targetCarViewportWidthCorrected;
            Vector3 vecDif = -outsideCamera.transform.InverseTransformDirection(outsideCamera.transform.forward) * (newDist - dist);

            float angle = Vector3.Angle(outsideCamera.transform.forward, Vector3.down) * Mathf.Deg2Rad;

            Vector3 shiftOffset = new Vector3(0, -Mathf.Sign(vecDif.z) * Mathf.Cos(angle) * vecDif.magnitude, Mathf.Sign(vecDif.z) * Mathf.Sin(angle) * vecDif.magnitude);
            if (animation)
            {
                animation.Stop();
                animation.animationData[0].positionFrom = outsideCamera.transform.localPosition;
                animation.animationData[0].positionTo = shiftOffset;
                animation.Play();
            }
            else
                outsideCamera.transform.localPosition += shiftOffset;
        }
    }

}
