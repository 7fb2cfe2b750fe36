using Settings;

/// <summary>
/// Names the leaderboards: each level of a mode and difficulty has its own, for the world rank of
/// the level's score.
/// </summary>
public class LeaderboardManager
{
    private static LeaderboardManager instance;

    public static LeaderboardManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LeaderboardManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// The leaderboard of the loaded level.
    /// </summary>
    public string GetCurrentLeaderboardID()
    {
        LevelSettings settings = GameSettings.Instance.loadedLevelSettings;
        return settings.GameMode + "_" + settings.GameDifficulty + "_" + settings.LevelName;
    }
}
