/*
 * A button that unlocks the level after the current one and uses up one iap_skip_level item. It
 * hides itself when the current level is the last in the mode's list. That check runs on enable,
 * in Awake if the end-game screen is already showing, and when GameManager raises GameFinished.
 */
using IAP;
using ParkingGame.Gameplay;
using ParkingGame.Scoring;
using Settings;

public class UnlockNextLevelCommand : ButtonCommand
{
    protected override void Awake()
    {
        base.Awake();

        if (GameManager.Instance != null)
        {
            if (GameManager.Instance.GameState == GameState.EndGameScreen)
                OnEnable();

            GameManager.Instance.GameFinished += HandleGameFinished;
        }
            
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (GameManager.Instance != null)
        {
            GameManager.Instance.GameFinished -= HandleGameFinished;
        }
    }

    private void OnEnable()
    {
        string[] levelList = ParkingGame.Levels.LevelDataManager.Instance.GetLevelList(GameSettings.Instance.levelSettings.GameMode);
        // With ten levels and LevelIndex 9, 9 + 1 >= 10 hides the button because there is no next
        // level.
        if (GameManager.Instance.LevelIndex + 1 >= levelList.Length)
            gameObject.SetActive(false);
    }

    private void HandleGameFinished()
    {
        OnEnable();
    }

    protected override void HandlePressed(Button button)
    {
        base.HandlePressed(button);


        // LevelIndex + 1 is the zero-based index of the next level.
        LevelScoreDataManager.Instance.UnlockLevel(GameSettings.Instance.levelSettings.GameMode,
            GameSettings.Instance.levelSettings.GameDifficulty, GameSettings.Instance.levelSettings.VehicleType,
            GameManager.Instance.LevelIndex + 1);
        StoreManager.Instance.UseConsumableItem(IAPItemID.iap_skip_level);

        gameObject.SetActive(false);
    }
}
