using UnityEngine;

namespace ParkingGame.Cameras
{
    /// <summary>
    /// The outside camera: it orbits its target at yawAngle and pitchAngle (degrees) and distance,
    /// with pitch and distance kept within their limits. In TargetRelative mode the yaw turns with
    /// the target; in WorldRelative mode it is measured from the world's forward.
    /// </summary>
    public class CarCameras : MonoBehaviour
    {
        public enum CameraMode
        {
            TargetRelative,
            WorldRelative
        }

        public CameraMode cameraMode = CameraMode.TargetRelative;

        public Transform target;

        /// <summary>
        /// The camera that draws the view: this object's or a child's unless set.
        /// </summary>
        public Camera camera;

        public float yawAngle;
        public float pitchAngle = 20f;
        public float pitchAngleMin = 5f;
        public float pitchAngleMax = 80f;
        public float distance = 10f;
        public float distanceMin = 4f;
        public float distanceMax = 20f;

        private void Awake()
        {
            if (camera == null)
            {
                camera = GetComponentInChildren<Camera>();
            }
        }

        private void LateUpdate()
        {
            pitchAngle = Mathf.Clamp(pitchAngle, pitchAngleMin, pitchAngleMax);
            distance = Mathf.Clamp(distance, distanceMin, distanceMax);

            if (target == null)
            {
                return;
            }

            float yaw = yawAngle;
            if (cameraMode == CameraMode.TargetRelative)
            {
                yaw += target.eulerAngles.y;
            }

            Quaternion rotation = Quaternion.Euler(pitchAngle, yaw, 0f);
            transform.rotation = rotation;
            transform.position = target.position - rotation * Vector3.forward * distance;
        }

        /// <summary>
        /// Raised when distance was changed from outside; the flag is false when the player changed it.
        /// </summary>
        public event System.Action<bool> DistanceChanged;

        public void OnDistanceChanged(bool automatic)
        {
            if (DistanceChanged != null)
            {
                DistanceChanged(automatic);
            }
        }
    }
}
