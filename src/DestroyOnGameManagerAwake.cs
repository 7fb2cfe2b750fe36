/*
 * Destroys its own object the first time GameManager signals instance initialization,
 * unsubscribing inside the handler so it cannot run twice.
 */
using UnityEngine;
using ParkingGame.Gameplay;

public class DestroyOnGameManagerAwake : MonoBehaviour
{
    void Awake()
    {
        GameManager.InstanceInit += HandleGameManagerAwake;
    }

    void OnDestroy()
    {
        GameManager.InstanceInit -= HandleGameManagerAwake;
    }

    void HandleGameManagerAwake()
    {
        Debug.Log("Game MANAGER AWAKE");
        GameManager.InstanceInit -= HandleGameManagerAwake;
        Destroy(gameObject);
    }
}
