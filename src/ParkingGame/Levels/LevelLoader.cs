/*
 * Switches to a requested level by closing the background menu, showing the loading menu, then
 * either reloading the level in place or loading a Unity scene. A full scene load is skipped only
 * when the game scene is already open, the game scene is requested again, and the current and
 * newly loaded level settings resolve to the same non-empty scenery name.
 */
using ParkingGame.GameConfiguration;
using ParkingGame.Gameplay;
using Settings;

namespace ParkingGame.Levels
{
	public class LevelLoader
	{
		public static void LoadLevel(string levelName)
		{
			MenuManager.Instance.CloseMenu("BackgroundMenu");
			MenuManager.Instance.OpenMenu("Loading");
            UnityEngine.Debug.Log("OpenLoading>>>>>>>>>>>>>20");

            if (GameManager.Instance != null &&
                UnitySceneManager.CurrentSceneEquals(UnitySceneManager.GameSceneName) &&
                levelName == UnitySceneManager.GameSceneName)
			{
				string prevScene;
				GameConfigDataManager.Instance.Config.TryGetSceneryName(GameSettings.Instance.levelSettings.GameMode, GameSettings.Instance.levelSettings.LevelName, out prevScene);

				string newScene;
				GameConfigDataManager.Instance.Config.TryGetSceneryName(GameSettings.Instance.loadedLevelSettings.GameMode, GameSettings.Instance.loadedLevelSettings.LevelName, out newScene);

				// An empty or missing scenery name never counts as a match, so it falls through to
				// a full scene load.
				if (!string.IsNullOrEmpty(prevScene) && prevScene == newScene)
				{
					GameManager.Instance.LoadLevel();

					// Pops menus until none is current, which also closes the loading menu opened
					// above.
					while (MenuManager.Instance.CurrentMenu != null)
					{
						MenuManager.Instance.GoBack();
					}
					return;
				}
			}

			if (levelName.Equals("game"))
			{              
				UnityCallSDK.Instance.shangxiaqihuan = true;
				UnityCallSDK.U3dCallSDK(ADsID.CloseBanner);       
				// Both branches load the same scene; they differ only in the extra SDK call.
				if (UnityEngine.PlayerPrefs.GetInt("djs") == 1)
				{
					UnityCallSDK.U3dCallSDK("113");
					UnitySceneManager.LoadUnityScene(levelName);  
				}
				else
				{
					UnitySceneManager.LoadUnityScene(levelName);                
				}
			}
			else
			{
				UnitySceneManager.LoadUnityScene(levelName);
			}
		}
	}
}
