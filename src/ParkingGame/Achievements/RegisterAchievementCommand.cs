/*
 * Button command that builds an Achievement for AchievementName.Achievement01, logs its name and
 * ID, and reports it at 100 percent directly, skipping the checks and the reached test.
 */
using UnityEngine;

namespace ParkingGame.Achievements {
	public class RegisterAchievementCommand : ButtonCommand {
	
		protected override void HandlePressed(Button button) {
			base.HandlePressed(button);
            
            Achievement achievement = new Achievement(AchievementName.Achievement01, 20000, null);
            Debug.Log("======ACH "+ achievement.name +" for (achievement plist ID: "+achievement.GetAchievementID()+")");
            AchievementManager.ReportAchievement(achievement.GetAchievementID(), 100);
        }
    }
}
