using UnityEngine;

/// <summary>
/// An on-screen control that gives one input value from -1 to 1, such as the steering of the steer
/// buttons (ButtonSteer); the car's controller reads it.
/// </summary>
public class InputControll : MonoBehaviour
{
    private float value;

    public float Value
    {
        get { return value; }
        set { this.value = value; }
    }
}
