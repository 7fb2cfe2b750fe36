using UnityEngine;
using ParkingGame.Gameplay;

/// <summary>
/// Turns the attached camera on when a level loads and off when the game finishes, through
/// GameManager events subscribed in Start.
/// </summary>
public class DisableCameraWhenFinished : MonoBehaviour {
	void Start()
	{
		GameManager.Instance.LevelLoaded += HandleLevelLoaded;
		GameManager.Instance.GameFinished += HandleGameFinished;
	}
	
	void HandleLevelLoaded ()
	{
		GetComponent<Camera>().enabled = true;
	}
	void HandleGameFinished()
	{
		GetComponent<Camera>().enabled = false;
	}
	
}
