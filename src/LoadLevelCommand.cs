using ParkingGame.Levels;

public class LoadLevelCommand : ButtonCommand
{
  public string levelName;

  protected override void HandlePressed(Button button)
  {
    base.HandlePressed(button);
    MenuManager.Instance.OpenMenu("Loading", false);
    LevelLoader.LoadLevel(levelName);
    // Cleared before the close-banner call; LoadNextLevelCommand sets it true after this runs.
    Singleton<UnityCallSDK>.Instance.shangxiaqihuan = false;
    UnityCallSDK.U3dCallSDK(ADsID.CloseBanner);
  }

}
