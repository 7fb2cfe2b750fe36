// Stand-in for the rewarded-video ads SDK: it holds the menus registered for a video offer and the
// player's video credit. No video is ever available and it never calls back by itself, so the
// reward paths stay shut.
using System;
using System.Collections.Generic;

public static class VideoAdRequest
{
    public enum VideoAdVariant
    {
        VIDEO,
        CRASH,
        UNLOCK_LEVEL
    }

    private static readonly Dictionary<string, VideoAdVariant> menus = new Dictionary<string, VideoAdVariant>();

    public static event Action<VideoAdVariant> VideoAdCycleCompleted;
    public static event Action<VideoAdVariant> VideoAdCycleCanceled;
    public static event Action<VideoAdVariant> VideoAdCycleFailed;

    public static bool IsInitialized { get; private set; }

    public static int VideoAdCredit { get; private set; }

    public static void InitVideoAds()
    {
        IsInitialized = true;
    }

    public static void RegisterVideoAdMenu(string menuName, VideoAdVariant variant)
    {
        menus[menuName] = variant;
    }

    public static void RemoveVideoAdMenu(string menuName)
    {
        menus.Remove(menuName);
    }

    public static void UseVideoAdCredit()
    {
        if (VideoAdCredit > 0)
            VideoAdCredit--;
    }
}
