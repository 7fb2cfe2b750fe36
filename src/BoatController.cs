using UnityEngine;

/// <summary>
/// The boat of a water level; its engine spume (the splash behind the engine) is handed to it by
/// WaterSplashCreator.
/// </summary>
public class BoatController : MonoBehaviour
{
    public static BoatController Instance { get; private set; }

    public Transform engineSpume;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
