/*
 * Places a GUI object over a point in the 3D world. Each Update projects the target plus an offset
 * through the active world camera into screen space, then back through the GUI camera at a fixed
 * depth. The world camera and offset follow CameraSettingsManager's camera type: they are set in
 * Start and updated from its CameraPositionChanged event. Optional clamping keeps the marker on
 * screen, and as a pointer it turns toward the edge it is pinned to. Optional scaling shrinks it
 * with distance.
 */
using ParkingGame.Cameras;
using UnityEngine;
using CameraType = ParkingGame.Cameras.CameraType;

public class TranslatePosition : MonoBehaviour
{
		/// <summary>
		/// If left empty, Start takes PlacementManager's camera.
		/// </summary>
		public Camera guiCam;
		public Camera worldCam;
		public Transform worldTarget;
		/// <summary>
		/// Copied from one of the two per-camera offsets by SetWorldCamera.
		/// </summary>
		private Vector3 targetOffset;
		public Vector3 targetOffsetCabCam;
		public Vector3 targetOffsetOutsideCam;
		public float guiCamDepthOffset = 0.5f;
		public bool clampToScreen;
		public bool isPointer;
		public bool scaleWithDistance;
		public Vector3 minScale = Vector3.one * 0.1f;
		private Vector3 targetPosition;
		private float dot = 0f;
		private Vector3 cross;

		private void Start()
		{
				if (guiCam == null) {
						guiCam = PlacementManager.Instance.Cam;
				}
				SetWorldCamera(CameraSettingsManager.Instance.CurrentCamType);
				CameraSettingsManager.Instance.CameraPositionChanged += HandleCameraPositionChanged;
		}

		private void OnDestroy()
		{
				// The check avoids unsubscribing from a manager that no longer exists when this
				// object is destroyed.
				if (CameraSettingsManager.Instance != null) {
						CameraSettingsManager.Instance.CameraPositionChanged -= HandleCameraPositionChanged;
				}
		}

		private void Update()
		{
				if (worldTarget) {
						base.transform.position = CalculatePosition();
						SetScale();
				}
		}

		private void HandleCameraPositionChanged(RelativeCameraPosition relativePosition, CameraType cameraType)
		{
				SetWorldCamera(cameraType);
		}

		private void SetScale()
		{
				if (scaleWithDistance) {
						// Scale is the inverse of distance: 5 units away gives 0.2, and 20 units
						// gives 0.05.
						float scale = 1f / Vector3.Distance(worldCam.transform.position, worldTarget.position + targetOffset);
						base.transform.localScale = Vector3.one * scale;
				}
		}

		/// <summary>
		/// Camera types other than these two leave both the camera and the offset unchanged.
		/// </summary>
		private void SetWorldCamera(CameraType cameraType)
		{
				if (cameraType == CameraType.Cabin) {
						// For the cabin view, the Camera component sits on the cab camera's first
						// child.
						worldCam = CameraSettingsManager.Instance.CabCamera.transform.GetChild(0).GetComponent<Camera>();
						targetOffset = targetOffsetCabCam;
				}
				else if (cameraType == CameraType.Outside) {
							worldCam = CameraSettingsManager.Instance.CarCamera.camera;
							targetOffset = targetOffsetOutsideCam;
				}
		}

		private Vector3 CalculatePosition()
		{
			targetPosition = base.transform.position;
			targetPosition = worldCam.WorldToScreenPoint(worldTarget.position + targetOffset);
			dot = Vector3.Dot(worldCam.transform.forward, (worldTarget.position + targetOffset - worldCam.transform.position).normalized);
			// A negative dot means the target is behind the camera, where the projection comes out
			// mirrored. Negating x and pinning y to the top or bottom edge brings it back; the side
			// comes from the cross product along the camera's right.
			if (dot < 0f) {
				cross = Vector3.Cross(worldCam.transform.forward, (worldTarget.position + targetOffset - worldCam.transform.position).normalized);
				if (Vector3.Dot(cross, worldCam.transform.right) > 0f) {
					targetPosition.y = Screen.height;
				}
				else {
					targetPosition.y = 0f;
				}
				targetPosition.x = 0f - targetPosition.x;
			}
			// Mathf.Clamp returns the bound itself, so the exact comparisons below match a pinned
			// edge. Corners are tested before edges so that a corner gets a diagonal. For example,
			// a target off the left side at y = 300 clamps to x = 0 and turns -90°. A point inside
			// the screen resets to identity.
			if (clampToScreen) {
				targetPosition.x = Mathf.Clamp(targetPosition.x, 0f, Screen.width);
				targetPosition.y = Mathf.Clamp(targetPosition.y, 0f, Screen.height);
				if (isPointer) {
					if (targetPosition.x == 0f && targetPosition.y == 0f) {
						base.transform.localRotation = Quaternion.Euler(0f, 0f, -45f);
					}
					else if (targetPosition.x == Screen.width && targetPosition.y == 0f) {
						base.transform.localRotation = Quaternion.Euler(0f, 0f, 45f);
					}
					else if (targetPosition.x == 0f && targetPosition.y == Screen.height) {
						base.transform.localRotation = Quaternion.Euler(0f, 0f, -135f);
					}
					else if (targetPosition.x == Screen.width && targetPosition.y == Screen.height) {
						base.transform.localRotation = Quaternion.Euler(0f, 0f, 135f);
					}
					else if (targetPosition.x == 0f) {
						base.transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
					}
					else if (targetPosition.x == Screen.width) {
						base.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
					}
					else if (targetPosition.y == 0f) {
						base.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
					}
					else if (targetPosition.y == Screen.height) {
						base.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
					}
					else if (base.transform.localRotation != Quaternion.identity) {
						base.transform.localRotation = Quaternion.identity;
					}
				}
			}
			// The screen point keeps the depth from the world camera's projection for this
			// conversion. Its z is then replaced so the marker sits guiCamDepthOffset beyond the
			// GUI camera.
			targetPosition = guiCam.ScreenToWorldPoint(targetPosition);
			targetPosition.z = guiCam.transform.position.z + guiCamDepthOffset;
			return targetPosition;
		}
}
