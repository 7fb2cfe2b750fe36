/*
 * Button command: after base handling, a press calls SocialAgent.FollowTwitter.
 */
using PluginAgents;
using ParkingGame.Gameplay;

public class TwitterFollowCommand : ButtonCommand
{
		protected override void HandlePressed(Button button)
		{
				base.HandlePressed(button);
				SocialAgent.FollowTwitter();
		}
}
