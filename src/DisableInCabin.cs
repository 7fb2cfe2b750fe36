using UnityEngine;
using ParkingGame.Cameras;
using CameraType = ParkingGame.Cameras.CameraType;

/// <summary>
/// Hides its object while the cabin camera is active and shows it otherwise.
/// </summary>
public class DisableInCabin : MonoBehaviour
{
    void Awake()
    {
        if (CameraSettingsManager.Instance != null)
        {
            // The subscription made in Awake survives deactivation, which lets the object reappear
            // after leaving the cabin.
            CameraSettingsManager.Instance.cameraTypeChange += SetState;
        }
    }

    void OnDestroy()
    {
        if (CameraSettingsManager.Instance != null)
        {
            CameraSettingsManager.Instance.cameraTypeChange -= SetState;
        }
    }

    void SetState(CameraType cameraType)
    {
        gameObject.SetActive(cameraType != CameraType.Cabin);
    }
}
