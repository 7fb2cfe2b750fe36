/*
 * Button command that, after the base press handling, opens the platform achievements view.
 */
using UnityEngine;

namespace ParkingGame.Achievements {
	public class OpenAchievementsCommand : ButtonCommand {
	
		protected override void HandlePressed(Button button) {
			base.HandlePressed(button);
            AchievementManager.ShowAchievements();
        }
    }
}
