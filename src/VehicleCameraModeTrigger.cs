/*
 * Switches the car camera to a chosen mode while a vehicle is inside the trigger. It restores the
 * earlier mode once the vehicle has left every such trigger. The count of occupied triggers and
 * the saved default mode are static, so all instances share them.
 */
using ParkingGame.Cameras;
using UnityEngine;

public class VehicleCameraModeTrigger: VehicleActionTrigger
{   
    /// <summary>
    /// -1 marks "not yet captured". Once a mode is captured it is never set back, because only this
    /// class can write the field and none of its code does.
    /// </summary>
    private static CarCameras.CameraMode cameraModeDefault = (CarCameras.CameraMode) (-1);

    private static int activeTriggersCount;
    private bool isActive;

    public CarCameras.CameraMode cameraModeInside = CarCameras.CameraMode.TargetRelative;

    protected override void VehicleEnteredTrigger(Collider collider)
    {
        if (CameraSettingsManager.Instance != null && CameraSettingsManager.Instance.CarCamera != null)
        {
            if (cameraModeDefault == (CarCameras.CameraMode) (-1) && activeTriggersCount == 0)
                cameraModeDefault = CameraSettingsManager.Instance.CarCamera.cameraMode;

            CameraSettingsManager.Instance.CarCamera.cameraMode = cameraModeInside;
            activeTriggersCount++;
            isActive = true;
        }

       
    }

    protected override void VehicleExitedTrigger(Collider collider)
    {
        if (CameraSettingsManager.Instance != null && CameraSettingsManager.Instance.CarCamera != null)
        {
            activeTriggersCount--;
            // With overlapping triggers: enter A (count 1), enter B (count 2, B's mode), leave A
            // (count 1, B's mode stays), leave B (count 0, default restored).
            if (activeTriggersCount == 0)
                CameraSettingsManager.Instance.CarCamera.cameraMode = cameraModeDefault;

            isActive = false;
        }
    }

    protected override void ResetTriggerState()
    {
        // On restart the shared count is reduced without restoring the camera mode.
        if (isActive)
            activeTriggersCount--;
        
        isActive = false;
    }
}
