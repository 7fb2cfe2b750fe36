/// <summary>
/// Declares shared types for the program: enums, a few structs and many interfaces, with no method
/// bodies, so nothing here runs or keeps state by itself. Each enum fixes integer codes that
/// callers can store, compare or cast, and several start at a chosen value or leave gaps, which
/// changes what default(T) and casts yield. The consent structs nest: a container holds pages, a
/// page holds buttons, and a button holds actions. GraphRequest bundles the four values that the
/// fullest FacebookGraphRequest overload takes. Most interfaces pair request methods with events
/// whose names mark success or failure, and several come as parallel pairs with a PMGUI suffix.
/// </summary>
public enum CompanyName
{
    /// <summary>
    /// None is the first member and so has value 0, which means default(CompanyName) and any
    /// unassigned field of this type read as None.
    /// </summary>
    None, cchl, ccsk, hs, jfh, lyt, sns, szlh, yly, zjld, zyhl, zytd
}

/// <summary>
/// The fields have no access modifier, so they are private to the struct and cannot be set from
/// outside by field name.
/// </summary>
internal struct ConsentAction
{
    string type;
    string consent_type;
    bool value;
}

/// <summary>
/// Its fields are private, like those of ConsentAction. In default(ConsentButton) the actions array
/// is null, so code that loops over actions needs a null check.
/// </summary>
internal struct ConsentButton
{
    ConsentAction[] actions;
    string text;
    string color;
}

/// <summary>
/// Top of the consent nesting: pages holds ConsentPage values, and each page holds ConsentButton
/// values. Both fields are public, unlike those in ConsentAction and ConsentButton. In a default
/// instance, html and pages are null.
/// </summary>
internal struct ConsentDataContainer
{
    public string html;
    public ConsentPage[] pages;
}


/// <summary>
/// Both fields are private. The provider array holds ConsentProvider values and is null until
/// assigned.
/// </summary>
internal struct ConsentDocument
{
    string html;
    ConsentProvider[] providersAcordeon;
}


/// <summary>
/// Fields are public and can be read or written directly. Because this is a struct, copying a page
/// out of an array copies its fields, but buttons still points to the same array as the original.
/// </summary>
internal struct ConsentPage
{
    public string title;
    public string conent;
    public string link;
    public ConsentButton[] buttons;
}

/// <summary>
/// Name and description are private fields with no accessor in the struct.
/// </summary>
internal struct ConsentProvider
{
    string name;
    string description;
}


public enum ConsentType
{
    /// <summary>
    /// Numbering runs analytics 0, iaps 1, multiplayer 2, advertisements 3, then jumps to multi =
    /// 100. Values 4 to 99 match no member, and default(ConsentType) is analytics.
    /// </summary>
    analytics, iaps, multiplayer, advertisements, multi = 100
}


public enum ControllerAnalogs
{
    /// <summary>
    /// Six axes numbered 0 to 5, from LEFTX = 0 to RIGHTTRIGGER = 5, so the values can serve as
    /// array indexes of size 6.
    /// </summary>
    LEFTX, LEFTY, RIGHTX, RIGHTY, LEFTTRIGGER, RIGHTTRIGGER
}

public enum ControllerButtons
{
    /// <summary>
    /// Thirteen members numbered 0 to 12, ending with PAUSE = 12, so an array indexed by button
    /// needs length 13.
    /// </summary>
    LAS_BUTTON, RAS_BUTTON, BUTX, BUTY, BUTA, BUTB, UP, DOWN, LEFT, RIGHT, LEFTTOP, RIGHTTOP, PAUSE
}

/// <summary>
/// All fields are reference types except id. In default(CrosspromoSongInfo), id is 0 and the
/// strings and additionalLinks are null.
/// </summary>
public struct CrosspromoSongInfo
{
    public int id;

    public string songUrl;

    public string title;

    public string artist;

    /// <summary>
    /// Copying the struct copies only the reference, so two copies share one dictionary, and an
    /// edit made through either copy shows in both.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, string> additionalLinks;

    public string bannerUrl;
}

public enum DimmLayer
{
    /// <summary>
    /// Five layers numbered 0 to 4, with Background at 0 as the default value.
    /// </summary>
    Background, Popup, Everything, TotalBlack, PopupCurrency
}

public enum Direction
{
    /// <summary>
    /// Casting gives +1 or -1, which lets the value act as a sign factor. For example, a step of 5
    /// times (int)Decreasing is -5. default(Direction) is 0, which matches no member.
    /// </summary>
    Increasing = 1, Decreasing = -1
}

public enum DirectionPMGUI
{
    /// <summary>
    /// Uses the same values as Direction, so a cast through int maps Increasing to Increasing and
    /// Decreasing to Decreasing.
    /// </summary>
    Increasing = 1, Decreasing = -1
}

public enum Ease
{
    /// <summary>
    /// Linear is 0, and then each curve has four members in the order In, Out, InOut, OutIn. Value
    /// = 1 + 4 × curve index + variant. For example, Cubic is curve 1 and InOut is variant 2, so
    /// EaseInOutCubic = 7. There are 41 members, and EaseOutInBounce = 40.
    /// </summary>
    Linear, EaseInQuad, EaseOutQuad, EaseInOutQuad, EaseOutInQuad, EaseInCubic, EaseOutCubic, EaseInOutCubic, EaseOutInCubic, EaseInQuart,
    EaseOutQuart, EaseInOutQuart, EaseOutInQuart, EaseInQuint, EaseOutQuint, EaseInOutQuint, EaseOutInQuint, EaseInSine, EaseOutSine,
    EaseInOutSine, EaseOutInSine, EaseInExpo, EaseOutExpo, EaseInOutExpo, EaseOutInExpo, EaseInCirc, EaseOutCirc, EaseInOutCirc,
    EaseOutInCirc, EaseInElastic, EaseOutElastic, EaseInOutElastic, EaseOutInElastic, EaseInBack, EaseOutBack, EaseInOutBack, EaseOutInBack,
    EaseInBounce, EaseOutBounce, EaseInOutBounce, EaseOutInBounce
}

public enum EasePMGUI
{
    /// <summary>
    /// Same member order as Ease, so each name has the same value in both enums, and
    /// (EasePMGUI)(int)ease keeps the name.
    /// </summary>
    Linear, EaseInQuad, EaseOutQuad, EaseInOutQuad, EaseOutInQuad, EaseInCubic, EaseOutCubic, EaseInOutCubic, EaseOutInCubic, EaseInQuart,
    EaseOutQuart, EaseInOutQuart, EaseOutInQuart, EaseInQuint, EaseOutQuint, EaseInOutQuint, EaseOutInQuint, EaseInSine, EaseOutSine,
    EaseInOutSine, EaseOutInSine, EaseInExpo, EaseOutExpo, EaseInOutExpo, EaseOutInExpo, EaseInCirc, EaseOutCirc, EaseInOutCirc,
    EaseOutInCirc, EaseInElastic, EaseOutElastic, EaseInOutElastic, EaseOutInElastic, EaseInBack, EaseOutBack, EaseInOutBack, EaseOutInBack,
    EaseInBounce, EaseOutBounce, EaseInOutBounce, EaseOutInBounce
}

public enum ExponeaSampling
{
    /// <summary>
    /// Members are numbered 0 to 2, so default(ExponeaSampling) is full_tracking.
    /// </summary>
    full_tracking, essential_tracking, not_tracking
}

/// <summary>
/// Disabled is set to -1, so the members after it count up from 0: Idle 0, FingerDown 1, Ended 2,
/// FingerMove 3, Canceled 4. default(FingerState) is therefore Idle, not Disabled.
/// </summary>
[System.Serializable]
public enum FingerState
{
    Disabled = -1, Idle, FingerDown, Ended, FingerMove, Canceled
}


public enum FlightSimulatorTypes
{
    /// <summary>
    /// Numbered 0 to 2, so default(FlightSimulatorTypes) is casual1.
    /// </summary>
    casual1, casual2, pro
}

public enum GADBannerSize
{
    /// <summary>
    /// Numbering starts at BANNER = 1, then SMART_BANNER 2, FULL_BANNER 3, LEADERBOARD 4,
    /// MEDIUM_RECTANGLE 5. default(GADBannerSize) is 0, which matches no member.
    /// </summary>
    BANNER = 1, SMART_BANNER, FULL_BANNER, LEADERBOARD, MEDIUM_RECTANGLE
}

public enum GADInAppResolution
{
    /// <summary>
    /// RESOLUTION_SUCCESS is 0, so an unassigned field of this type reads as success. The failure,
    /// invalid product and cancelled results are 1, 2 and 3.
    /// </summary>
    RESOLUTION_SUCCESS, RESOLUTION_FAILURE, RESOLUTION_INVALID_PRODUCT, RESOLUTION_CANCELLED
}

public enum GADimensionDef1
{
    /// <summary>
    /// Four members numbered 0 to 3, with MusicSettings_On as the default.
    /// </summary>
    MusicSettings_On, MusicSettings_Off, AB_level_test_100818, AB_level_test_100817
}

public enum GADimensionDef2
{
    /// <summary>
    /// The only member, test2, is 0, so every default value of this type is test2.
    /// </summary>
    test2
}

public enum GADimensionDef3
{
    /// <summary>
    /// The only member, test3, is 0, so every default value of this type is test3.
    /// </summary>
    test3
}

public enum GAProgressionStatus
{
    /// <summary>
    /// Start = 1, Complete = 2, Fail = 3. default(GAProgressionStatus) is 0, which matches no
    /// member.
    /// </summary>
    Start = 1, Complete, Fail
}

public enum GAResourceFlowType
{
    /// <summary>
    /// Source = 1 and Sink = 2. The value 0, which is also the default, matches no member.
    /// </summary>
    Source = 1, Sink
}

public enum GameCirclePopupLocation
{
    /// <summary>
    /// BOTTOM_LEFT to BOTTOM_RIGHT are 0 to 2 and TOP_LEFT to TOP_RIGHT are 3 to 5, so value / 3
    /// gives the row (0 for bottom, 1 for top) and value % 3 gives the column.
    /// </summary>
    BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT, TOP_LEFT, TOP_CENTER, TOP_RIGHT
}

public enum GameDifficulty
{
    /// <summary>
    /// Kids is 0 and therefore the default. Fun is 1 and Baby is 2.
    /// </summary>
    Kids, Fun, Baby
}

public enum GameMode
{
    /// <summary>
    /// Numbering starts at 124: Beginner 124, Advanced 125, Extreme 126, NotSet 127.
    /// default(GameMode) is 0, not NotSet, so an unassigned field matches no member.
    /// </summary>
    Beginner = 124, Advanced, Extreme, NotSet
}

public enum GameplayType
{
    /// <summary>
    /// SinglePlayer is 0 and therefore the default value.
    /// </summary>
    SinglePlayer, AsyncMultiplayer, AsyncMultiplayerTournament
}

/// <summary>
/// The fields match the parameters of the four-argument FacebookGraphRequest overload. In a default
/// instance, httpMethod is GET (0), and path, parameters and completionHandler are null.
/// </summary>
public struct GraphRequest
{
    public string path;

    public HTTPMethod httpMethod;

    public System.Action<string, object> completionHandler;

    public System.Collections.Generic.Dictionary<string, object> parameters;
}

/// <summary>
/// GET is 0 and POST is 1, so an unassigned HTTPMethod reads as GET.
/// </summary>
public enum HTTPMethod
{
    GET, POST
}

/// <summary>
/// ShowAd and ShowMoreGames return bool to the caller, while AdFailEvent, EndOfAdEvent and
/// EndOfMoreGamesEvent are raised by the implementing class.
/// </summary>
public interface IAdsProvider
{
    event System.Action AdFailEvent;

    event System.Action EndOfAdEvent;

    event System.Action EndOfMoreGamesEvent;

    bool IsAdShowed
    {
        get;
    }

    bool ShowAd(string variant);

    bool ShowMoreGames(string variant);
}

public interface IAnimation
{
    void Play();
}


/// <summary>
/// IsBannerEnable has a setter and IsBannerShowed does not, so callers can switch banners on or off
/// but cannot set whether one is shown.
/// </summary>
public interface IBannerProvider
{
    event System.Action<string> ClickOnBannerEvent;

    event System.Action BannerHideEvent;

    event System.Action BannerIsNotShownEvent;

    bool IsBannerShowed
    {
        get;
    }

    bool ShowBanner(BannerPosition bannerPosition);

    bool HideBanner();

    bool IsBannerEnable
    {
        get;
        set;
    }
}

/// <summary>
/// Caching takes a variant string, but IsInterstitialCached takes none, so the check cannot name
/// which variant it asks about.
/// </summary>
public interface ICachedInterstitial
{
    void CacheInterstitial(string variant);

    bool IsInterstitialCached();
}

/// <summary>
/// The second ResetState overload takes explicit values for IsActive and IsRegistered, which
/// callers cannot set any other way because both properties are get-only.
/// </summary>
public interface ICheckpointExtension
{
    void StartExtension();

    void StopExtension();

    event System.Action ExtensionStarted;

    event System.Action ExtensionEnded;

    bool IsRegistered
    {
        get;
    }

    bool IsActive
    {
        get;
    }

    void ResetState();

    void ResetState(bool isActive, bool isRegistered);

    void ResetObjectState();

    void CleanForRewind();

    /// <summary>
    /// Saving and loading use the same Dictionary&lt;object, object&gt; type, so keys and values of
    /// any type can be passed; readers must cast the values back.
    /// </summary>
    void ElementParametersSaving(System.Collections.Generic.Dictionary<object, object> elementParameters);

    void ElementParametersLoaded(System.Collections.Generic.Dictionary<object, object> elementParameters);
}

public interface IConsent
{
    void SetConsent(bool hasConsent);

    void ChangeConsent(bool changeConsent);
}

/// <summary>
/// The constraint limits T to IControlPoint types, so members such as Center and GetPathPoints are
/// available on every element of Points.
/// </summary>
public interface IControlGroup<T> where T : IControlPoint
{
    int ID { get; set; }

    System.Collections.Generic.List<T> Points { get; set; }

    UnityEngine.Color GizmoColor { get; set; }

    bool DrawGizmos { get; set; }

    UnityEngine.Vector3 Center { get; }

    bool IsClosed { get; }
}

public interface IControlPoint
{
    int Group { get; set; }
    int Index { get; set; }
    /// <summary>
    /// Next and previous links, together with Group and Index, all have setters, so the code that
    /// links points must keep these values consistent.
    /// </summary>
    IControlPoint NextPoint { get; set; }
    IControlPoint PreviousPoint { get; set; }

    UnityEngine.Vector3 Center { get; }
    UnityEngine.Color GizmoColor { get; set; }
    bool DrawGizmos { get; set; }

    string BaseName { get; }

    UnityEngine.Vector3[] GetPathPoints();

    /// <summary>
    /// Overload of GetPathPoints that takes a float interval; the parameterless overload takes
    /// none.
    /// </summary>
    UnityEngine.Vector3[] GetPathPoints(float interval);

    void ResetState();
}

public interface IDragObserverHitTest
{
    /// <summary>
    /// Because position is passed by ref, the caller must pass an assigned variable, and the
    /// implementation may overwrite it.
    /// </summary>
    ObserverCollider HitTest(ref UnityEngine.Vector3 position);
}

public interface IDragObserverHitTestPMGUI
{
    /// <summary>
    /// Same shape as IDragObserverHitTest, but returns ObserverColliderPMGUI. The ref rule is the
    /// same: the caller's vector may be changed.
    /// </summary>
    ObserverColliderPMGUI HitTest(ref UnityEngine.Vector3 position);
}

/// <summary>
/// FrameTime has a setter, so a recorder can stamp each frame after creating it.
/// </summary>
public interface IFrameRecord
{
    float FrameTime { get; set; }
}

/// <summary>
/// Three events pass an int, the same type as Id. X and Y are read-only, while Id can be set by
/// callers.
/// </summary>
public interface IInteractiveIcon
{
    event System.Action<GameObjectAnimationPMGUI, int> ShowIconFailEvent;

    event System.Action<int> IconClikedEvent;

    event System.Action<GameObjectAnimationPMGUI, int> IconHideEvent;

    event System.Action<int> IconShowEvent;

    bool IsSceneIcon { get; }

    string Appid { get; }

    int X { get; }

    int Y { get; }

    int Id { get; set; }

    bool Show(string appId);

    void Hide(float timeToHide);

    /// <summary>
    /// Receives the old screen resolution as a Vector2.
    /// </summary>
    void RepositionIcon(UnityEngine.Vector2 oldScreenResolution);

    bool IconObjectExists();

    string GetCreative();
}

public interface IInterstitialTracking
{
    event System.Action<string,string> GetInterstitialRequestEvent;

    event System.Action<string> InterstitialCachedSuccessfulEvent;

    event System.Action<string> InterstitialCachedFailEvent;

    event System.Action<string> InterstitialClickedEvent;

    event System.Action<string> InterstitialDisplayEvent;
}

public interface IKillShowedAd
{
    void KillShowedAd();
}

public interface ILevelButton
{
    void LoadLevel();
}

public interface ILocationAdsProvider
{
    bool ShowAdWithLocation(string location);

    bool ShowMoreGamesWithLocation(string location);
}

public interface ILocationBannersProvider
{
    bool ShowBannerWithLocation(string location, BannerPosition bannerPosition);
}

public interface IManyPlacementsVideo
{
    bool AreAllPlacementCached();
}

/// <summary>
/// BufferLengthSeconds is read-only, and InitObject takes the same seconds value, so the buffer
/// length is given by that call. Every other method except Reset takes a float time.
/// </summary>
public interface IObjectStateRecorder
{
    IObjectState ObjectState { get; }

    float BufferLengthSeconds { get; }

    void InitObject(float bufferLengthSeconds);

    void StartRewind(float time);

    void StopRewind(float time);

    void RecordFrame(float time);

    void SetFrame(float time);

    void Reset();
}

public interface IOfferWallProvider
{
    event System.Action EndOfOfferWallEvent;

    event System.Action OfferwallDisplayEvent;

    event System.Action FailWhileOfferWallEvent;

    event System.Action<int> EarnOfferWallRewardEvent;

    event System.Action<int, string> GetOfferWallPointsEvent;

    event System.Action FailToGetOfferWallPointsEvent;

    void ShowOfferWall();

    void GetOfferWallPoints();
}

public interface IPMCrossPromoLogic
{
    void AddApplication(PMCrossPromoApplication app);

    PMCrossPromoApplication GetNextApp();

    /// <summary>
    /// The null default comes from this interface declaration. A call made through an
    /// IPMCrossPromoLogic reference that omits lastApp passes null, even if the implementing class
    /// declares another default.
    /// </summary>
    PMCrossPromoApplication GetNextAppWithBanner(PMCrossPromoApplication lastApp = null);

    PMCrossPromoApplication GetNextAppWithScreenAd();

    PMCrossPromoApplication GetNextAppWithVideoAd();

    PMCrossPromoApplication GetNextAppWithInterstitialVideoAd();

    void CrossPromoWasClicked(PMCrossPromoApplication app);

    bool CanShowApp(PMCrossPromoApplication app);
}

/// <summary>
/// Each method takes a float percentage and returns bool. The banner variant also takes a
/// BannerPosition, like IBannerProvider.ShowBanner.
/// </summary>
public interface IPercentageAds
{
    bool ShowPercentageBanner(float percentage, BannerPosition bannerPosition);

    bool ShowPercentageAd(float percentage);

    bool ShowPercentageMoreGames(float percentage);
}

/// <summary>
/// Most methods return void. The events declared first include success and failure pairs for Game
/// Center login, cloud saves, purchases, offer walls, Facebook and Twitter.
/// </summary>
public interface IPlatformPluginManager
{
    event System.Action<string> StartWithShortcutItemEvent;

    event System.Action<string[]> CheckAppsInstalledEvent;

    event System.Action DisableAllTouchesEvent;

    event System.Action EnableAllTouchesEvent;

    event System.Action EndOfAdEvent;

    event System.Action AdFailEvent;

    event System.Action<string, string> GetWorldRankWithLeaderboardKeyEvent;

    event System.Action<string, string> GetBestRankWithLeaderboardEvent;

    event System.Action<string> GetWorldRankSucesfullEvent;

    event System.Action GetWorldRankFailEvent;

    event System.Action LoginInGCSuccessfullEvent;

    event System.Action LoginInGCFailEvent;

    event System.Action LoggedOutGCEvent;

    event System.Action<string> GetBestRankSuccessEvent;

    event System.Action GetBestRankFailEvent;

    event System.Action<int> CheckCloudSuccessEvent;

    event System.Action CheckCloudFailEvent;

    event System.Action<byte[]> LoadCloudSuccessEvent;

    event System.Action LoadCloudFailEvent;

    event System.Action SaveCloudSuccessEvent;

    event System.Action SaveCloudFailEvent;

    event System.Action<string> SelectCloudSuccessEvent;

    event System.Action SelectCloudFailEvent;

    event System.Action BackFromBackgroundEvent;

    event System.Action PluginManagerMakePauseEvent;

    event System.Action PluginManagerIsReadyEvent;

    event System.Action<string> StoreFailToOpenEvent;

    event System.Action<string> StoreIsOpenEvent;

    event System.Action<string> StoreWasClosedEvent;

    event System.Action<string,bool> PurchaseSucesfullEvent;

    event System.Action<string> PurchaseFailEvent;

    event System.Action RestoreInappsSuccessfullEvent;

    event System.Action RestoreInappsFailEvent;

    event System.Action InitInappsSuccessfullEvent;

    event System.Action InitInappsFailEvent;

    event System.Action<string> PopupButtonClickEvent;

    event System.Action PopupCancelledEvent;

    event System.Action<string> PromptWithOneFieldFinishedEvent;

    event System.Action<string,string> PromptWithTwoFieldFinishedEvent;

    event System.Action PromptCancelledEvent;

    event System.Action UpdatePopupFinnishedEvent;

    event System.Action InterstitialWillShowEvent;

    event System.Action<string> InterstitialDisplayedEvent;

    event System.Action<string> InterstitialClickedEvent;

    event System.Action<string> VideoDisplayedEvent;

    event System.Action<string> VideoClickedEvent;

    event System.Action<string> InterstitialRequestedEvent;

    event System.Action<string> VideoRequestedEvent;

    event System.Action<string> InterstitialAvailableEvent;

    event System.Action<string> VideoAvailableEvent;

    event System.Action<int> VideoWatchedWithSuccessEvent;

    event System.Action FailWhileWathchingVideoEvent;

    event System.Action VideoWatchingCancelledEvent;

    event System.Action FailWhileShowingOfferWallEvent;

    event System.Action<int> EarnPointsByOfferWallEvent;

    event System.Action<int, string> GetOfferWallPointsEvent;

    event System.Action<int> GetAllOfferWallPointsEvent;

    event System.Action FailToGetOfferWallPointsEvent;

    event System.Action<string> ThumbnailReadyAtFilePathEvent;

    event System.Action ThumbnailLoadErrorEvent;

    event System.Action<UnityEngine.Texture2D> ThumbnailLoadSuccessEvent;

    event System.Action<System.Collections.Generic.Dictionary<string, object>> LaunchAfterLocalNotificationEvent;

    event System.Action LaunchAfterRemoteNotificationEvent;

    event System.Action<System.Collections.IDictionary> LaunchAfterRemoteNotificationWithParamsEvent;

    event System.Action RefreshConfigSuccessEvent;

    event System.Action RefreshConfigFailEvent;

    event System.Action RateThisAppSuccessEvent;

    event System.Action RateThisAppFailEvent;

    event System.Action RateThisAppWasOpenEvent;

    event System.Action<int,int> InteractiveIconWasShownEvent;

    event System.Action<int,int> InteractiveIconWasHiddenEvent;

    event System.Action<string> TwitterFollowFailEvent;

    event System.Action<string> TwitterFollowSuccessEvent;

    event System.Action<string> TwitterCheckFollowFailEvent;

    event System.Action<string,bool> TwitterCheckFollowSuccessEvent;

    event System.Action FacebookIsInitializedEvent;

    event System.Action<PMFacebookInfo> FacebookLoginCompletedEvent;

    event System.Action FacebookLoginFailEvent;

    event System.Action FacebookLogoutEvent;

    event System.Action FacebookInviteCompletedEvent;

    event System.Action FacebookInviteFailEvent;

    event System.Action FacebookShareCompletedEvent;

    event System.Action FacebookShareFailEvent;

    event System.Action FacebookAppRequestCompletedEvent;

    event System.Action FacebookAppRequestFailEvent;

    event System.Action<string> FacebookDeepLinkingEvent;

    event System.Action LaunchAfterFBNotificationEvent;

    event System.Action<string, string> ReceivePushEvent;

    event System.Action<string, string, string> ReceivePushWithParamsEvent;

    event System.Action<string> FailToGetRewardEvent;

    event System.Action<string, int> GetRewardSuccessEvent;

    /// <summary>
    /// Get-only prevents replacing the dictionary, not changing its contents. Callers holding the
    /// returned reference can still add or remove entries.
    /// </summary>
    System.Collections.Generic.Dictionary<string, string> RemoteParameters
    {
        get;
    }

    System.Collections.Generic.List<PMPush> PMPushes
    {
        get;
    }

    System.Collections.Generic.Dictionary<string, string> LocalParameters
    {
        get;
    }

    bool IsPluginManagerReady
    {
        get;
    }

    bool IsFirstSession
    {
        get;
    }

    void RegisterPush();

    void Initialize();

    void IsInitialized();

    void ChangeConsents();

    void ShowAdIfPossible(bool rateIsAppAvailable);

    void ShowAdWithVariant(string adVariant, bool alwaysShow);

    bool IsAdCached(string adVariant);

    void CacheAdWithVariant(string adVariant);

    void ShowCachedAdWithVariant(string adVariant);
    
    void ShowBanner(BannerPosition bannerPosition);

    void ShowBannerWithVariant(string bannerVariant, BannerPosition bannerPosition);

    void HideBanner();

    void ShowScreenAd();

    void HideScreenAd();

    void BlockAllAds();

    void UnlockAllAds();

    void ShowLeaderboard(string leaderboardId, LeaderboardTimeScope timeScope);

    void ShowLeaderboards(LeaderboardTimeScope timeScope);

    bool IsAchievementReached(string achievementId);

    void ReportAchievement(string achevemenetId, float percent);

    void ReportAchievementStep(string achevemenetId, int step);

    void ResetAchievements();

    void ShowAchievements();

    void ReportScore(int score, string leaderboardId);

    void GetWorldRank(string leaderboard);

    void GetLeaderboardBestScore(string leaderboardId, LeaderboardTimeScope timeScope);

    string GetGameCenterPlayerName();

    void GameCenterLogIn();

    void GameCenterLogOut();

    /// <summary>
    /// Declared as a get-only property, in lowercase, among methods with similar Game Center names.
    /// </summary>
    bool displayGameCenterIcon { get; }
    
    bool GameCenterIsSignedIn();

    void InitInapps(string[] keys);

    void BuyInapp(string key);

    /// <summary>
    /// BuyInapp has three overloads: key only, key plus two strings, and key plus a bool. The
    /// compiler picks one from the argument types.
    /// </summary>
    void BuyInapp(string key, string type, string offerName);

    void BuyInapp(string key, bool isConsumable);

    void ConsumeInapp(string key);

    bool IsInappBought(string key);

    bool IsInappInited(string key);

    bool InappBoughtForRealMoney(string key);

    bool IsInappLock(string key);

    void RestoreInapps();

    void DisplayAppInStore(string appId);

    void DisplayAppInStore(string appId, string campaignId, string affiliateId);

    void DisplayAppInStore(string appId, string banner);

    void OpenWebView(string url);

    void OpenSupport();

    void DisplayAppReviewPage(string appId);

    void RequestReview();

    void ShowMoreGames();

    int CountMoreGames();

    void ShowPopup(string title, string message, string[] buttons);

    void ShowPrompt(string title, string message, string[] placeHolders, bool autocomplete);

    void ShowUpdatePopup();

    bool ShowMailComposer(string toAddress, string subject, string text, bool isHTML);

    bool ShowMailComposer(string toAddress, string subject, string text, string imageUrl);

    bool ShowMailComposerWithAttachment(string filePathToAttachment, string attachmentMimeType, string attachmentFilename, string toAddress, string subject, string body, bool isHTML);

    bool ShowSMSComposer(string body);

    bool ShowSMSComposer(string[] recipients, string body);

    bool IsSMSAvailable();

    bool IsEmailAvaileable();

    string GetInappCurrencyCode(string key);

    /// <summary>
    /// Because priceSymbol is an out parameter, every implementation must assign it before
    /// returning, and the caller's variable need not be set beforehand.
    /// </summary>
    string GetInappPrice(string key, bool getFormattedPrice, out string priceSymbol);

    string GetInappPriceWithoutSpecialCharacters(string key);

    string GetAppLink();

    void RefreshConfig();

    void RefreshConfig(string configUrl);

    void RefreshConfig(System.Collections.Generic.Dictionary<string, string> config);

    bool IsInReview();

    void UnlockInapp(string key);

    void DisableInappUnlocking(string key);

    void CheckThatAppsAreInstalled(string[] appIds);

    bool AppIsInstalled(string appId);

    bool IsAnyVideoAdAvaileable(string variant);

    void ShowVideoForCoin(string variant, bool ignoreBlockAllAds);

    void CacheVideo(string variant);

    void ShowOfferWall(string variant);

    void GetOfferWallPoints(string variant);

    void LogEvent(string eventName, System.Collections.Generic.Dictionary<string, string> parameters);

    void LogGAEvent(string[] parameters);

    void LogGAEventWithValue(string[] parameters, float value);

    void LogGAProgressionEvent(GAProgressionStatus progressionStatus, string progression1, string progression2, string progression3, int score);

    void LogGAProgressionEvent(GAProgressionStatus progressionStatus, string progression1, string progression2, string progression3);

    void LogGAResourcessEvent(GAResourceFlowType flowType, string currency, int amount, string itemType, string itemId);

    void LogGABusinessEvent(string currency, int amount, string itemType, string itemId, string cartType, string receipt);

    void SetGADimension1(GADimensionDef1 value);

    void SetGADimension2(GADimensionDef2 value);

    void SetGADimension3(GADimensionDef3 value);

    void LogFiksuEvent(string eventName);

    bool IsOpenGL2Enabled();

    PMDeviceType GetDeviceType();

    string GetDeviceTypeString();

    void RegisterInteractiveIconPlace(int x, int y, int iconSize);

    void RegisterSceneInteractiveIcon(int iconID);

    void UnregisterInteractiveIconPlace(int x, int y, float timeToHide);

    void UnregisterSceneInteractiveIcon(int iconID, float timeToHide);

    void UnregisterAllInteractiveIconPlaces(float timeToHide);

    void UnregisterAllInteractiveIcons(float timeToHide);

    bool CanShowRateThisApp();

    void ShowRateThisApp();

    void CloseRateThisApp();

    bool IsFunctionalityEnableInReview(PMFunctionality functionality);

    bool IsFunctionalityEnable(PMFunctionality functionality);

    void OpenSharePanel(string[] items);
    
    void OpenSharePanel(string shareMsg, UnityEngine.Texture2D tex, string mailTitle);

    void OpenSharePanel(string[] items, string mailTitle);

    void OpenSharePanel(string[] items, UnityEngine.Texture2D tex, string mailTitle);

    void OpenSharePanel(string[] items, UnityEngine.Vector2 position);

    void OpenSharePanel(string[] items, string mailTitle, UnityEngine.Vector2 position);

    void OpenShareWithGif(string[] items, string gifPath);

    void OpenShareWithGif(string[] items, string gifPath, UnityEngine.Vector2 position);

    void ChangeNotificationText(string text);

    void FacebookLogin();

    void FacebookLike();

    void FacebookLike(string fbPageUrl);

    void FacebookLike(PMFBSite site);

    void FacebookInvite(string subject, string inviteMessage, string inviteLink);

    void FacebookInvite(string subject, string inviteMessage, string inviteLink, System.Collections.Generic.List<string> toFBUsers);

    void FacebookShare(string subject, string link, string picture, string shareMessage);

    void FacebookShareWithTexture(string subject, string link, UnityEngine.Texture2D pictureUrl, string shareMessage);

    void FacebookShareForMacOS(string shareMessage, string shareLink);

    void FacebookShareForMacOS(string subject, string link, string picture, string shareMessage, string redirectUrl);

    void FacebookLogout();

    /// <summary>
    /// The parameter list matches GraphRequest's fields. The two shorter overloads below omit
    /// parameters, and then httpMethod too.
    /// </summary>
    void FacebookGraphRequest(string path, HTTPMethod httpMethod, System.Collections.Generic.Dictionary<string, object> parameters, System.Action<string, object> completionHandler);

    void FacebookGraphRequest(string path, HTTPMethod httpMethod, System.Action<string, object> completionHandler);

    void FacebookGraphRequest(string path, System.Action<string, object> completionHandler);

    /// <summary>
    /// Takes two string arrays, an int maxRecipents and a completion handler of the same
    /// Action&lt;string, object&gt; type as FacebookGraphRequest.
    /// </summary>
    void FacebookAppRequest(string message, string[] to, string data, string title, string[] excludeIds, int maxRecipents, System.Action<string, object> completionHandler);

    string FacebookUserId();

    string FacebookAccessToken();

    bool IsFacebookLoggedIn();

    bool IsFacebookInitialized();

    bool CanUserTweet();

    void Tweet(string status);

    void Tweet(string status, string pathToImage);

    void Tweet(string status, string pathToImage, string link);

    void TweetWithTexture(string status, UnityEngine.Texture2D texture, string link);

    void TweetWithUrlGraphic(string status, string url, string link);

    void TwitterFollow(string twitterUser);

    void CheckTwitterFollow(string twitterUser);

    void CopyToClipboard(string clipboard);

    string PasteFromClipboard();

    void SetPushNotificationAlert(bool enable);

    bool IsWhatsAppAvailable();

    void SendWhatsAppMessage(string message);

    void CheckCloudSaves();

    void ShowSelectUI();

    /// <summary>
    /// The second overload adds a texture byte array.
    /// </summary>
    void SaveGame(string fileName, byte[] data);

    void SaveGame(string fileName, byte[] data, byte[] texture);

    void DeleteGame(string fileName);

    void LoadGameData(string fileName);

    void SendView(string appScreen);

    void SendEvent(string category, string action, string label);

    void SendEvent(string category, string action, string label, long value, string key, string val);

    void SendTiming(string category, long intervalInMilliseconds);

    void SetKey(string key, string value);

    void EnableAdvertisingIdCollection();

    void ClearKey(string key);

    void SetDryRun(bool mode);

    void CreateTransaction(string transactionId, string affiliation, float revenue, float tax, float shipping, string currencyCode);

    void CreateItem(string transactionId, string name, string sku, string category, float price, int quantity, string currencyCode);

    void SetInGameplay(bool inGameplay);

    void BlockAdsAfterBuyingInapp();

    /// <summary>
    /// fireDate is a System.DateTime, so its Kind property records whether the value is local, UTC
    /// or unspecified.
    /// </summary>
    void ScheduleNotificationForDailyBonus(string message, System.DateTime fireDate, PMCalendarUnit repeatInterval);

    void ScheduleGameNotification(string message, System.DateTime fireDate, System.Collections.IDictionary parameters);

    void ClearNotificationForDailyBonus();

    void ClearGameNotifications();

    void ClearReceivedLocalNotifications();

    void GetRewardForCode();

    int GetAvailableIconsCount();

    string GetDeviceLocalization();

    string GetDeviceLanguage();

    void BlockBackFromBackground();

    void SetGameState(PMGameState state);

    bool DoIHaveNewestVersion();

    bool IsAdVisible();

    PMGameState GetGameState();
}

/// <summary>
/// T has no constraint, unlike IControlGroup, so any type can be moved.
/// </summary>
public interface IPointController<T>
{
    void MovePointUp(T controlPoint);

    void MovePointDown(T controlPoint);
}

/// <summary>
/// ClickButtonEvent passes a string, and Initialize takes the parent Transform together with the
/// array of app ids.
/// </summary>
public interface IPopupWithIcon
{
    bool IsAppInstalled(string appId);

    event System.Action<string> ClickButtonEvent;

    void Initialize(UnityEngine.Transform parent, string[] apps);

    void ShowPopup(string appId, string title, string message, string[] buttons);
}

public interface IPopupWithImg
{
    event System.Action<string> ClickButtonEvent;

    event System.Action DisableAllTouchesEvent;

    event System.Action EnableAllTouchesEvent;

    event System.Action FalseBackFromBackgroundEvent;

    /// <summary>
    /// Takes only the parent Transform, unlike IPopupWithIcon and IProvider, which also take a
    /// string array.
    /// </summary>
    void Initialize(UnityEngine.Transform parent);

    void ShowPopup(string imgUrl, string title, string message, string[] buttons);
}

public interface IProvider
{
    event System.Action FalseBackFromBackgroundEvent;

    /// <summary>
    /// IsProviderEnable has both get and set, so callers can switch a provider on or off after
    /// Initialize.
    /// </summary>
    bool IsProviderEnable { get; set; }

    void Initialize(UnityEngine.Transform parent, string[] ids);
}

public interface ITapObject
{
    // Summary:
    //     Current value of Tap Object Animator.
    float CurrentValue { get; }

    // Summary:
    //     Desired (target value).
    float DesiredValue { get; }
    
    float Progress { get; }

    /// <summary>
    /// Takes three floats: the step per tap, the idle step and the desired value. The last of these
    /// is later read back through DesiredValue.
    /// </summary>
    void SetupTargetValues(float tapStepValue, float idleStepValue, float desiredValue);

    void CountTap();

    event System.Action TapTargetInitiated;

    event System.Action TapTargetCompleted;
}

// Summary:
//     Allows to disable touches while multitouch is enabled.
public interface ITouchesDisablingPossible
{
    event System.Action TouchesEnableEvent;

    event System.Action TouchesDisableEvent;
}

/// <summary>
/// VideoWatchedWithSuccessEvent passes an int, just as the event of the same name on
/// IPlatformPluginManager does.
/// </summary>
public interface IVideoAds
{
    event System.Action<int> VideoWatchedWithSuccessEvent;

    event System.Action FailWhileWathchingVideoEvent;

    event System.Action VideoWatchingCaneceledEvent;

    PMVideoAvailability Availability
    {
        get;
    }

    bool IsVideoAvailable();

    void CacheVideo(string variant);

    void ShowVideoForCoin(string variant);

    bool IsVideoEnable { get; set; }
}

public interface IVideoLocation
{
    /// <summary>
    /// Each member adds a placement string to the matching IVideoAds member.
    /// </summary>
    bool IsVideoAvailable(string placement);

    void CacheVideo(string variant, string placement);

    void ShowVideoForCoin(string variant, string placement);
}

/// <summary>
/// Has the same event shape as IInterstitialTracking: one Action&lt;string, string&gt; request
/// event, then four Action&lt;string&gt; events.
/// </summary>
public interface IVideoTracking
{
    event System.Action<string, string> GetVideoRequestEvent;

    event System.Action<string> VideoCachedSuccessfulEvent;

    event System.Action<string> VideoCachedFailEvent;

    event System.Action<string> VideoClickEvent;

    event System.Action<string> VideoDisplayEvent;
}

public enum IconPlacementVariant
{
    /// <summary>
    /// Numbering starts at 2: CommonSceneLevelsMenu 2, MenuScenePlayMenu 3, GameSceneEndGameMenu 4,
    /// MenuSceneGarageMenu 5. The values 0 and 1, including the default, match no member.
    /// </summary>
    CommonSceneLevelsMenu = 2, MenuScenePlayMenu, GameSceneEndGameMenu, MenuSceneGarageMenu
}

public enum InstagramPostResult
{
    /// <summary>
    /// RESULT_OK is 0 and therefore the default. The four error results are 1 to 4.
    /// </summary>
    RESULT_OK, NO_APPLICATION_INSTALLED, USER_CANCELLED, SYSTEM_VERSION_ERROR, INTERNAL_EXCEPTION
}

/// <summary>
/// Delegate taking one bool and returning nothing, so any void method with a single bool parameter
/// fits.
/// </summary>
public delegate void InvertInputAction(bool invert);

public enum JoystickYaxeMove
{
    /// <summary>
    /// up is 0, down is 1 and steady is 2, so default(JoystickYaxeMove) is up, not steady.
    /// </summary>
    up, down, steady
}

public enum LandingGearState
{
    /// <summary>
    /// isShow is 0, so an unassigned field reads as isShow.
    /// </summary>
    isShow, isHide
}

public enum LeaderboardScope
{
    /// <summary>
    /// Four members numbered 0 to 3. The order differs from LeaderboardTimeScope, so casting
    /// between them through int does not keep meaning. For example, GlobalWeek is 1, and 1 is today
    /// there.
    /// </summary>
    GlobalAllTime, GlobalWeek, GlobalDay, FriendsAllTime
}

public enum LeaderboardTimeScope
{
    /// <summary>
    /// all is 0, today is 1 and week is 2. This type is the one taken by ShowLeaderboard,
    /// ShowLeaderboards and GetLeaderboardBestScore.
    /// </summary>
    all, today, week
}
