/*
 * Shows the end-zone warning once each time the vehicle starts overlapping this trigger.
 * Overlapping colliders are counted, so several colliders of one vehicle produce a single message.
 */
using UnityEngine;

public class EndGameWarningTrigger : VehicleActionTrigger
{
	private int collidersInWarningArea = 0;
	
	protected override void ResetTriggerState()
	{
		collidersInWarningArea = 0;
	}
	
	protected override void VehicleEnteredTrigger(Collider collider)
	{
		if(collidersInWarningArea == 0)
		{
			MessageDisplayManager.Instance.DisplayMessage(MiscTexts.levelEndZoneWarning, MessageStyle.Warning, 0.25f, 2.00f);
		}
		
		collidersInWarningArea++;
	}
	
	protected override void VehicleExitedTrigger(Collider collider)
	{
		collidersInWarningArea--;
	}
}
