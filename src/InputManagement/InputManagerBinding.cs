/*
 * Switches the input profile between menu and gameplay when menu windows open or close and when
 * scenes load, using static event handlers. Bind must run once MenuManager.Instance exists. The
 * game-state subscription is attached only after GameManager raises InstanceInit.
 */
namespace InputManagement
{
	using ParkingGame.Gameplay;
	using UnityEngine;

	public class InputManagerBinding
	{
		public static void Bind()
		{
			GameManager.InstanceInit += HandleGameManagerInstanceInit;
			UnitySceneManager.LoadSceneFinished += HandleLoadSceneFinished;
			MenuManager.Instance.MenuOpen += HandleMenuOpen;
			MenuManager.Instance.MenuClosed += HandleMenuClosed;
		}

		private static void HandleGameManagerInstanceInit()
		{
			GameManager.Instance.GameStateChanged += HandleGameStateChanged;
		}

		private static void HandleGameStateChanged(GameState gameState)
		{
		}

		private static void HandleMenuOpen(MenuWindow menuWindow)
		{
			if (UnitySceneManager.CurrentSceneEquals(UnitySceneManager.GameSceneName))
			{
				InputManager.SetProfileState(ProfileState.Menu);
			}
		}

		private static void HandleMenuClosed(MenuWindow menuWindow)
		{
			// Gameplay input comes back only when no menu windows remain in the cycle, no popup is
			// open, and the game is playing or waiting for the player. Otherwise the menu profile
			// stays.
			if (UnitySceneManager.CurrentSceneEquals(UnitySceneManager.GameSceneName) &&
			    MenuManager.Instance.WindowsInCycle == 0 &&
			    MenuManager.Instance.CurrentPopupMenu == null)
			{
				if (GameManager.Instance.GameState == GameState.Playing ||
				    GameManager.Instance.GameState == GameState.WaitingForPlayer)
				{
					InputManager.SetProfileState(ProfileState.Gameplay);
				}
			}
		}

		private static void HandleLoadSceneFinished(string sceneName)
		{
			if (UnitySceneManager.CurrentSceneEquals(UnitySceneManager.MenuSceneName))
			{
				InputManager.SetProfileState(ProfileState.Menu);
			}
		}
	}
}
