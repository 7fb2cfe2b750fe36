using UnityEngine;

/// <summary>
/// Holds whether the joystick's input is inverted and tells its listeners when that changes.
/// Scene singleton: Instance is null where no scene holds one.
/// </summary>
public class FlightManager : MonoBehaviour
{
    public static FlightManager Instance { get; private set; }

    public bool InvertInputMode { get; private set; }

    public event InvertInputAction InvertInput;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void SetInvertInputMode(bool invert)
    {
        if (InvertInputMode == invert)
        {
            return;
        }

        InvertInputMode = invert;
        if (InvertInput != null)
        {
            InvertInput(invert);
        }
    }
}
