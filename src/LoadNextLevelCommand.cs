/*
 * Button that loads the level after the one just finished. Game-finished and level-reload events
 * precompute the next level name and mode. A press writes these into the shared level settings,
 * then runs the inherited load of the game scene.
 */
using ParkingGame.Gameplay;

public class LoadNextLevelCommand : LoadLevelCommand
{
  private string levelToLoad;
  private GameMode nextGameMode;

  protected override void Awake()
  {
    base.Awake();
    GameManager.Instance.GameFinished += HandleLevelFinished;
    GameManager.Instance.LevelDataReloaded += HandleLevelFinished;
    this.levelName = UnitySceneManager.GameSceneName;
  }

  private void HandleLevelFinished()
  {
    this.nextGameMode = Settings.GameSettings.Instance.levelSettings.GameMode;
    this.gameObject.SetActive(GameManager.Instance.NextUnlocked);
    // The ref lets GameManager change nextGameMode along with the returned level name.
    this.levelToLoad = GameManager.Instance.GetNextLevelName(ref this.nextGameMode, GameManager.Instance.LevelIndex);
  }

  protected override void HandlePressed(Button button)
  {
    UnityEngine.Debug.Log(this.levelToLoad);
    if (this.nextGameMode != Settings.GameSettings.Instance.levelSettings.GameMode)
      Settings.GameSettings.Instance.levelSettings.GameMode = this.nextGameMode;
    Settings.GameSettings.Instance.levelSettings.LevelName = this.levelToLoad;
    // Must come after the settings writes, because the base call opens the loading menu and starts
    // the load.
    base.HandlePressed(button);
    // Overrides the false set by the base call, so CloseBanner is sent twice, the last time with the
    // flag true.
    Singleton<UnityCallSDK>.Instance.shangxiaqihuan = true;
    UnityCallSDK.U3dCallSDK(ADsID.CloseBanner);
  }
}
