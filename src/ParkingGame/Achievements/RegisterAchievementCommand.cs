using UnityEngine;

namespace ParkingGame.Achievements {
	public class RegisterAchievementCommand : ButtonCommand {
	
		protected override void HandlePressed(Button button) {
			base.HandlePressed(button);
            
            // Builds a fixed achievement and reports it at 100 percent, without any statistics
            // check.
            Achievement a = new Achievement(AchievementName.Achievement01, 20000, null);
            Debug.Log("======ACH "+ a.name +" for (achievement plist ID: "+a.GetAchievementID()+")");
            AchievementManager.ReportAchievement(a.GetAchievementID(), 100);
        }
    }
}
