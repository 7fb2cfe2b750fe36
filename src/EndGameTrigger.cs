/*
 * Starts the end-of-level crash-handling process when the vehicle enters this area during a
 * started game. Only one end area in the scene may do this until it is cleared by a trigger reset,
 * a recorder rewind or this object's destruction.
 */
using UnityEngine;

using ParkingGame.Gameplay;

public class EndGameTrigger : VehicleActionTrigger
{
	public float waitTimeBeforeGameEnd = 2.5f;
	
	private int collidersInArea = 0;
	/// <summary>
	/// Static, so it is shared by every end trigger: once any zone fires, the others ignore
	/// entries.
	/// </summary>
	private static bool anyZoneEntered = false;
	private bool wasAreaEntered = false;	
	
	protected void OnDestroy()
	{
		if(GameStateRecorder.Instance != null)
			GameStateRecorder.Instance.StateChanged -= HandleStateChanged;
		
		anyZoneEntered = false;
	}
	
	protected override void ResetTriggerState()
	{
		StopAllCoroutines();
		
		if(wasAreaEntered == true)
		{
			wasAreaEntered = false;
			anyZoneEntered = false;
		}
		
		collidersInArea = 0;
	}

	protected override void VehicleEnteredTrigger(Collider collider)
	{
		// if game is not started or end 
		if(GameManager.Instance.IsGameStarted == true && wasAreaEntered == false && anyZoneEntered == false)
		{
			wasAreaEntered = true;
			anyZoneEntered = true;

			if(GameStateRecorder.Instance != null && GameStateRecorder.Instance.RecordingEnabled)
				GameStateRecorder.Instance.StateChanged += HandleStateChanged;
			
			GameManager.Instance.StartCrashHandlingProcess(CrashHandling.CrashContext.EndAreaCrash, waitTimeBeforeGameEnd);
		}
		
		collidersInArea++;
		
	}
	
	/// <summary>
	/// A rewind undoes the entry, so the flags are cleared and this zone can fire again. The
	/// handler unsubscribes itself, so it acts once per entry.
	/// </summary>
	private void HandleStateChanged (GameStateRecorder.RecorderState recorderState)
	{
		if(recorderState == GameStateRecorder.RecorderState.Rewinding)
		{
			GameStateRecorder.Instance.StateChanged -= HandleStateChanged;
		
			if(wasAreaEntered == true)
			{
				wasAreaEntered = false;
				anyZoneEntered = false;
			}
		}
	}
			
	protected override void VehicleExitedTrigger(Collider collider)
	{
		collidersInArea--;
	}
}
