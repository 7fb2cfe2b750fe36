/*
 * Level element trigger that, while the vehicle or camera is inside, imposes this zone's pitch
 * limits and maximum distance on the outside car camera, first saving the camera's distance, pitch
 * and limits. A vehicle entry saves at once; a camera entry saves after a 0.5 s wait if the camera
 * is still inside. Restore happens at once when the last vehicle collider leaves with no camera
 * inside, or after 0.5 s when the camera leaves and both stay out. isSaved pairs each save with
 * one restore; game finish and restart cancel pending waits and restore.
 */
using ParkingGame.Levels;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ParkingGame.Gameplay;

namespace ParkingGame.Cameras {
	
	public class CameraSettingsCollider : NestedLevelElement {
		
		public float heightMax;
		public float pitchAngleMin;
		public float pitchAngleMax;
		public float distanceMax;
		
		private float heightTemp;
		private float heightTempMax;
		
		private float pitchAngleTemp;
		private float pitchAngleTempMin;
		private float pitchAngleTempMax;
		
		private float distanceTemp;
		private float distanceTempMin;
		private float distanceTempMax;
		
		/// <summary>
		/// True between SaveSettings and RestoreToSavedSettings, so a second entry cannot overwrite
		/// the saved values with the zone's own limits.
		/// </summary>
		bool isSaved;
		
		Collider currentCarTrigger;
		Collider currentCameraTrigger;
		
		/// <summary>
		/// Counts vehicle colliders inside, since a vehicle may have several; it counts as out only
		/// at zero.
		/// </summary>
		int carCounter;
		int vehicleLayer;
		int cameraLayer;
		
		/// <summary>
		/// Remembered so a Center view moved to Back on entry is returned to Center on restore.
		/// </summary>
		RelativeCameraPosition cameraEntrancePosition;
		
		protected override void Awake() {
			base.Awake();
			
			// NameToLayer returns -1 for a missing layer, which no object's layer can equal.
			cameraLayer = LayerMask.NameToLayer("Camera");
			vehicleLayer = LayerMask.NameToLayer("Vehicle");
			
			// If GameManager is not created yet, subscribing waits for its InstanceInit event.
			if(GameManager.Instance == null) {
				GameManager.InstanceInit += HandleInstanceInit;
			}
			else {
				HandleInstanceInit();
			}
		}
		
		protected override void OnDestroy() {
			GameManager.InstanceInit -= HandleInstanceInit;
			if(GameManager.Instance != null) {
				GameManager.Instance.GameFinished -= HandleGameFinished;
				GameManager.Instance.LevelLoaded -= HandleLevelLoaded;
				GameManager.Instance.GameRestart -= HandleGameFinished;
			}
			base.OnDestroy();
		}
		
		void HandleInstanceInit() {
			// Leaves the static event first, so this runs once per component.
			GameManager.InstanceInit -= HandleInstanceInit;
			GameManager.Instance.GameFinished += HandleGameFinished;
			GameManager.Instance.GameRestart += HandleGameFinished;
			GameManager.Instance.LevelLoaded += HandleLevelLoaded;
		}
		
		void HandleGameFinished() {
			// Stopping coroutines first keeps a pending delayed save from running after the
			// restore.
			StopAllCoroutines();
			if(isSaved) {
				RestoreToSavedSettings();
			}
		}
		
		void HandleLevelLoaded() {
			// Resets the vehicle count on every level load.
			carCounter = 0;
		}
		
		void OnTriggerEnter(Collider other) {
			bool camTrigger = other.gameObject.layer == cameraLayer;
			bool carTrigger = other.gameObject.layer == vehicleLayer;
			
			if(carTrigger) {
				currentCarTrigger = other;
				carCounter++;
			}
			else if(camTrigger) {
				currentCameraTrigger = other;
			}
			else return;
			
			// A camera entry, or a vehicle entry while already saved, goes through the delayed
			// save, which needs the camera still inside.
			if(carTrigger && !isSaved) {
				SaveSettings();
			}
			else {
				StartCoroutine(waitEntrance());
			}
		}
		
		/// <summary>
		/// Saves only if the camera is still in the zone after the wait and nothing saved
		/// meanwhile.
		/// </summary>
		IEnumerator waitEntrance() {
			yield return new WaitForSeconds(0.5f); // wait if player rotated car while driving by
			if(currentCameraTrigger != null && !isSaved) {
				SaveSettings();
			}
		}
		
		IEnumerator waitExit() {
			yield return new WaitForSeconds(0.5f);
			// Restores only if nothing re-entered during the wait.
			if(currentCarTrigger == null && currentCameraTrigger == null && isSaved) {
				RestoreToSavedSettings();
			}
		}
		
		IEnumerator delay() {
			yield return new WaitForSeconds(0.3f);
			if(currentCameraTrigger != null && !isSaved) {
				SaveSettings();
			}
		}
		
		IEnumerator delayExit() {
			yield return new WaitForSeconds(0.3f);
			if(currentCarTrigger == null && currentCameraTrigger == null && isSaved) {
				RestoreToSavedSettings();
			}
		}
		
		void OnTriggerExit(Collider other) {
			bool camTrigger = other.gameObject.layer == cameraLayer;
			bool carTrigger = other.gameObject.layer == vehicleLayer;
			
			if(carTrigger) {
				carCounter--;
				if(carCounter == 0)
					currentCarTrigger = null;
			}
			
			else if(camTrigger) {
				currentCameraTrigger = null;
			}
			else return;
			
			// A vehicle leaving restores at once; a camera leaving waits 0.5 s before checking
			// again.
			if(currentCameraTrigger == null && currentCarTrigger == null && isSaved) {
				if(carTrigger) {
					RestoreToSavedSettings();
				}
				else if(currentCameraTrigger == null && currentCarTrigger == null) {
					StartCoroutine(waitExit());
				}
			}
		}
		
		void SaveSettings() {
			// Top view stays blocked until the restore.
			CameraSettingsManager.Instance.BlockTopView = true;
			isSaved = true;
			distanceTemp = CameraSettingsManager.Instance.CarCamera.distance;
			pitchAngleTemp = CameraSettingsManager.Instance.CarCamera.pitchAngle;
			
			// save min max distance for cam
			pitchAngleTempMin = CameraSettingsManager.Instance.CarCamera.pitchAngleMin;
			pitchAngleTempMax = CameraSettingsManager.Instance.CarCamera.pitchAngleMax;
			distanceTempMin = CameraSettingsManager.Instance.CarCamera.distanceMin;
			distanceTempMax = CameraSettingsManager.Instance.CarCamera.distanceMax;
			cameraEntrancePosition = CameraSettingsManager.Instance.CurrentCameraPosition;
			// Only a Center view is moved, to Back; other positions are left alone.
			if(cameraEntrancePosition == RelativeCameraPosition.Center) CameraSettingsManager.Instance.SetOutsideCameraPosition(RelativeCameraPosition.Back);
			
			// Only the limits change here; distanceMin is saved but the zone does not set it.
			CameraSettingsManager.Instance.CarCamera.pitchAngleMin = pitchAngleMin;
			CameraSettingsManager.Instance.CarCamera.pitchAngleMax = pitchAngleMax;
			CameraSettingsManager.Instance.CarCamera.distanceMax = distanceMax;
		}
		
		void RestoreToSavedSettings() {
			CameraSettingsManager.Instance.BlockTopView = false;
			if(cameraEntrancePosition == RelativeCameraPosition.Center) CameraSettingsManager.Instance.SetOutsideCameraPosition(RelativeCameraPosition.Center);
			
			// Returns to the exact entry distance and pitch, discarding changes made inside the
			// zone.
			CameraSettingsManager.Instance.CarCamera.pitchAngle = pitchAngleTemp;
			CameraSettingsManager.Instance.CarCamera.distance = distanceTemp;
			
			// set back camera min-max distance
			CameraSettingsManager.Instance.CarCamera.pitchAngleMin = pitchAngleTempMin;
			CameraSettingsManager.Instance.CarCamera.pitchAngleMax = pitchAngleTempMax;
			CameraSettingsManager.Instance.CarCamera.distanceMin = distanceTempMin;
			CameraSettingsManager.Instance.CarCamera.distanceMax = distanceTempMax;
			
			isSaved = false;
		}
		
		
		#region serializing
		
		/// <summary>
		/// Values are unboxed as float, so stored parameters must be floats; with no parameters the
		/// inspector values stay.
		/// </summary>
		protected override void ElementParametersLoaded() {
			base.ElementParametersLoaded();
			if(elementParameters != null) {
				heightMax = (float)elementParameters["heightMax"];
				pitchAngleMin = (float)elementParameters["pitchAngleMin"];
				pitchAngleMax = (float)elementParameters["pitchAngleMax"];
				distanceMax = (float)elementParameters["distanceMax"];
			}
		}
		
		protected override void ElementParametersSaving() {
			base.ElementParametersSaving();
			// Creates the dictionary on first save so the four keys can be written.
			if(elementParameters == null) elementParameters = new Dictionary<object, object>();
			
			elementParameters["heightMax"] = heightMax;
			elementParameters["pitchAngleMin"] = pitchAngleMin;
			elementParameters["pitchAngleMax"] = pitchAngleMax;
			elementParameters["distanceMax"] = distanceMax;
		}
		
		#endregion
	}
}
