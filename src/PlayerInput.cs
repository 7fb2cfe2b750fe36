using UnityEngine;

/// <summary>
/// The player's input choices in the game scene: ReverseSteering turns the car's steering and the
/// free camera's drag the other way, for the mirrored view. Scene singleton: Instance is null
/// outside the game scene.
/// </summary>
public class PlayerInput : MonoBehaviour
{
    public static PlayerInput Instance { get; private set; }

    private bool reverseSteering;

    public bool ReverseSteering
    {
        get { return reverseSteering; }
        set { reverseSteering = value; }
    }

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
}
