// Stand-in for the maker's native plug-in manager (PluginManager): the game's link to the store
// pages, leaderboards, achievements, rate-this-app prompt, installed-apps check and remote config.
// It holds what the game sets and answers as a service with nothing on offer; it never calls back
// by itself, so its events fire only when a test sends the plug-in's reply.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PluginManager
{
    private static readonly Dictionary<string, float> achievements = new Dictionary<string, float>();

    public static event Action PluginManagerIsReadyEvent;
    public static event Action RefreshConfigSuccessEvent;
    public static event Action RateThisAppWasOpenEvent;
    public static event Action RateThisAppSuccessEvent;
    public static event Action RateThisAppFailEvent;
    public static event Action<string> GetWorldRankSucesfullEvent;
    public static event Action GetWorldRankFailEvent;
    public static event Action<string[]> CheckAppsInstalledEvent;

    /// <summary>The plug-in layer is loaded; it has nothing to offer.</summary>
    public static bool IsPluginManagerReady
    {
        get { return true; }
    }

    /// <summary>The last game state the game reported.</summary>
    public static PMGameState GameState { get; private set; }

    public static void SetGameState(PMGameState gameState)
    {
        GameState = gameState;
    }

    public static bool IsInReview()
    {
        return false;
    }

    public static void RefreshConfig()
    {
        Debug.Log("PluginManager: no remote config to refresh");
    }

    public static void RefreshConfig(string configUrl)
    {
        Debug.Log("PluginManager: no remote config at " + configUrl);
    }

    /// <summary>Parameters bundled with the app; this build bundles none.</summary>
    public static string GetLocalParameter(string key)
    {
        return string.Empty;
    }

    /// <summary>Whether the config leaves the in-app locked; it unlocks none.</summary>
    public static bool IsInappLock(string key)
    {
        return true;
    }

    /// <summary>The leaderboard of the last world-rank request; the rank comes with the plug-in's reply.</summary>
    public static string WorldRankLeaderboard { get; private set; }

    public static void GetWorldRank(string leaderboardId)
    {
        WorldRankLeaderboard = leaderboardId;
    }

    public static void CheckThatAppsAreInstalled(string[] appIds)
    {
    }

    public static void ReportAchievement(string achievementId, float percent)
    {
        float reached;
        if (!achievements.TryGetValue(achievementId, out reached) || percent > reached)
            achievements[achievementId] = percent;
    }

    public static bool IsAchievementReached(string achievementId)
    {
        float reached;
        return achievements.TryGetValue(achievementId, out reached) && reached >= 100f;
    }

    /// <summary>How many times the game asked to show the achievement list.</summary>
    public static int AchievementsShown { get; private set; }

    public static void ShowAchievements()
    {
        AchievementsShown++;
        Debug.Log("PluginManager: achievements " + achievements.Count);
    }

    /// <summary>The progress last reported for the achievement (its highest), 0 when none was.</summary>
    public static float AchievementProgress(string achievementId)
    {
        float reached;
        achievements.TryGetValue(achievementId, out reached);
        return reached;
    }

    /// <summary>Forgets the reported achievements and the world-rank request.</summary>
    public static void Clear()
    {
        achievements.Clear();
        AchievementsShown = 0;
        WorldRankLeaderboard = null;
    }

    /// <summary>A test's way to send the plug-in's replies.</summary>
    public static void SendRateThisAppWasOpen() { if (RateThisAppWasOpenEvent != null) RateThisAppWasOpenEvent(); }
    public static void SendRateThisAppFail() { if (RateThisAppFailEvent != null) RateThisAppFailEvent(); }
    public static void SendRefreshConfigSuccess() { if (RefreshConfigSuccessEvent != null) RefreshConfigSuccessEvent(); }
    public static void SendGetWorldRankSucesfull(string rank) { if (GetWorldRankSucesfullEvent != null) GetWorldRankSucesfullEvent(rank); }
}
