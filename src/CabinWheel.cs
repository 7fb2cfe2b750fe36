/*
 * Turns a steering-wheel model about its local z axis to follow the parent CarController's
 * steering, and only while the cabin camera is active.
 */
using System;
using UnityEngine;
using ParkingGame.Cameras;

public class CabinWheel : MonoBehaviour
{
    CarController _carController;

    Vector3 rotation;

    public float maxAngle = 180f;
    public float smooth = 0.5f;
    public float backSmooth = 0.1f;
    public bool inverse;

    float _zVelo;

    void Awake()
    {
        // Keeps the starting x and y angles; z starts at 0.
        rotation.x = transform.localEulerAngles.x;
        rotation.y = transform.localEulerAngles.y;
        _carController = GetComponentInParent<CarController>();
    }

    void Update()
    {
        if (CameraSettingsManager.Instance.CurrentCamType == ParkingGame.Cameras.CameraType.Cabin)
        {
            // Maps steering from -1..1 to an angle from -maxAngle to maxAngle. For example,
            // steering 0.5 with inverse off gives t=0.25 and an angle of -90 when maxAngle is 180.
            float targetValue = Mathf.Lerp(-1 * maxAngle, maxAngle, ( _carController.steering * (inverse ? 1 : -1) + 1) / 2);

            float currentSmooth = smooth;
            
            // When the wheel is further from zero than the target on the same side, it is heading
            // back toward center and uses backSmooth.
            if (rotation.z > 0 && rotation.z > targetValue || rotation.z < 0 && rotation.z < targetValue){

                currentSmooth = backSmooth;
            }

            rotation.z = Mathf.SmoothDamp(rotation.z, targetValue, ref _zVelo, currentSmooth);

            // A NaN angle is not applied, so the transform keeps its last valid rotation.
            if (Single.IsNaN(rotation.z)){
                
                return;
            }
            transform.localEulerAngles = rotation;
        }
    }
}
