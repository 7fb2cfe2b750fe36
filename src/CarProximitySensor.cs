using ParkingGame.Cameras;
using UnityEngine;

/// <summary>
/// A point on the vehicle that the cameras aim at, marked with where it sits on the vehicle.
/// </summary>
public class CarProximitySensor : MonoBehaviour
{
    public RelativeCameraPosition relativePosition;
}
