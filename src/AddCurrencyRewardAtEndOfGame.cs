using System;
using ParkingGame.GameConfiguration;
using ParkingGame.Gameplay;
using Settings;
using UnityEngine;

/// <summary>
/// Works out the currency reward of a successful run: the level's reward from the game config, cut
/// by a quarter for each star the level had before the run, as the level list shows it. A level
/// that already had three stars gives no more.
/// </summary>
public class AddCurrencyRewardAtEndOfGame : MonoBehaviour
{
    private static AddCurrencyRewardAtEndOfGame instance;

    /// <summary>
    /// The level's star count before the run.
    /// </summary>
    private int starCountSave;

    public static AddCurrencyRewardAtEndOfGame Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(AddCurrencyRewardAtEndOfGame)) as AddCurrencyRewardAtEndOfGame;
            }
            return instance;
        }
    }

    /// <summary>
    /// Raised with the reward and whether the level had already given its whole reward.
    /// </summary>
    public event Action<int, bool> CurrencyRewardCalculated;

    public void OnCurrencyRewardCalculated(int value, bool alreadyMax)
    {
        if (CurrencyRewardCalculated != null)
        {
            CurrencyRewardCalculated(value, alreadyMax);
        }
    }

    void Start()
    {
        GameManager.Instance.LevelLoaded += HandleLevelStart;
        GameManager.Instance.GameRestart += HandleLevelStart;
        GameManager.Instance.GameFinished += HandleGameFinished;
        HandleLevelStart();
    }

    void OnDestroy()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.LevelLoaded -= HandleLevelStart;
            GameManager.Instance.GameRestart -= HandleLevelStart;
            GameManager.Instance.GameFinished -= HandleGameFinished;
        }
    }

    private void HandleLevelStart()
    {
        starCountSave = GameManager.Instance.CurrentScoreData != null ? GameManager.Instance.CurrentScoreData.StarCount : 0;
    }

    private void HandleGameFinished()
    {
        if (GameManager.Instance.GameResult != GameResult.Success)
            return;

        LevelSettings settings = GameSettings.Instance.loadedLevelSettings;
        object reward;
        if (!GameConfigDataManager.Instance.Config.TryGetCustomParameter(settings.GameMode, settings.LevelName, MissionConfigurationParameters.Reward, out reward))
            return;

        bool alreadyMax = starCountSave >= 3;
        int value = alreadyMax ? 0 : (int)((int)reward * (1f - starCountSave * 0.25f));
        starCountSave = Mathf.Max(starCountSave, GameManager.Instance.Score.StarCount);
        OnCurrencyRewardCalculated(value, alreadyMax);
    }
}
