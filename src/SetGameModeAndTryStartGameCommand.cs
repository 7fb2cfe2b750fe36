/*
 * Runs the base game-mode press handling, asks the plugin agent to launch at once, then reports a
 * stage-progress event chosen by tishi.
 */
using UnityEngine;

public class SetGameModeAndTryStartGameCommand : SetGameModeCommand
{
	public string tishi;
	protected override void HandlePressed(Button button)
	{
		base.HandlePressed(button);
		PluginAgents.CustomPluginAgent.TryImmediateLaunch();

		// Any other tishi value, including null, reports nothing.
		switch (tishi)
		{
		case "1":
			UnityCallSDK.U3dCallSDKGameProgress("Scene_Stage_PTCS",null,null,null,null);
			break;
		case "2":
			UnityCallSDK.U3dCallSDKGameProgress("Scene_Stage_GJCS",null,null,null,null);
			break;
		case "3":
			UnityCallSDK.U3dCallSDKGameProgress("Scene_Stage_TJCS",null,null,null,null);
			break;
		}
	}
}
