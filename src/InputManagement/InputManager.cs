namespace InputManagement
{
	using ButtonsHighlightSystem;
	using UnityEngine;

	/// <summary>
	/// The game's input profile. In the menu profile an attached controller moves the button
	/// highlight through the menus; in the gameplay profile the highlight is off, so the controller
	/// presses no menu button while a level is played.
	/// </summary>
	public static class InputManager
	{
		public static void SetProfileState(ProfileState profileState)
		{
			ButtonsHighlightManager highlightManager = Object.FindObjectOfType<ButtonsHighlightManager>();
			if (highlightManager == null)
			{
				return;
			}
			if (profileState == ProfileState.Gameplay)
			{
				highlightManager.DisableHighlightSystem();
			}
			else if (highlightManager.enableHighlightSystemOnPadConnected && InControl.InputManager.Devices.Count > 0)
			{
				highlightManager.EnableHighlightSystem();
			}
		}
	}
}
