using UnityEngine;

/// <summary>
/// The on-screen steering setups of the game scene: each holds a steering control (InputControll)
/// and may hold a gear stick. The chosen one is shown and the others hidden; the car's controller
/// reads the chosen one. Scene singleton: Instance is null outside the game scene.
/// </summary>
public class SteeringOptionsManager : MonoBehaviour
{
    public static SteeringOptionsManager Instance { get; private set; }

    public GameObject[] steeringSetups = new GameObject[0];

    public int currentSteeringSetup;

    public GameObject CurrentSteeringSetupObject
    {
        get { return steeringSetups[currentSteeringSetup]; }
    }

    private void Awake()
    {
        Instance = this;
        for (int i = 0; i < steeringSetups.Length; i++)
        {
            steeringSetups[i].SetActive(i == currentSteeringSetup);
        }
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
