/*
 * Shows a menu that unlocks one mission or every mission, then can load the unlocked mission.
 * OpenMenu stores the level number and the auto-load flag, then opens the "UnlockLevel" menu. The
 * single-unlock button goes straight to the ad-completion handler. The unlock-all button attaches
 * purchase handlers and starts a store purchase. Both routes end in the WaitAndUnlock coroutine,
 * which reads levelID and autoLoadAfterUnlock, so OpenMenu has to run before either button is
 * used.
 */
using System.Collections;
using exSpriteNS;
using IAP;
using ParkingGame.Levels;
using ParkingGame.Scoring;
using Settings;
using UnityEngine;

public class UnlockLevel : MonoBehaviour
{
    public exSpriteFont missionName;
    public TextMesh mission;
    public Button unlockLevel;
    public Button unlockAllLevels;

    public string menuName = "UnlockLevel";

    private string unlockOneText = "UNLOCK MISSION";
    /// <summary>
    /// One-based mission number shown to the player; the unlock code subtracts one to get a
    /// zero-based index, so mission 3 becomes index 2.
    /// </summary>
    private int levelID;
    private bool autoLoadAfterUnlock;

    /// <summary>
    /// Filled on first use of Instance by searching the scene; stays null if no UnlockLevel exists
    /// there.
    /// </summary>
    private static UnlockLevel instance;

    public int LevelID
    {
        get { return levelID; }
    }

    public static UnlockLevel Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(UnlockLevel)) as UnlockLevel;

            return instance;
        }
    }

    private void Start()
    {
        if (unlockLevel != null)
            unlockLevel.ButtonUp += HandleUnlockLevelButtonPressed;

        if (unlockAllLevels != null)
            unlockAllLevels.ButtonUp += HandleUnlockAllLevelsButtonPressed;

        // Registers this menu name with the video ad system under the unlock-level variant;
        // OnDestroy removes it again by the same name.
        VideoAdRequest.RegisterVideoAdMenu(menuName, VideoAdRequest.VideoAdVariant.UNLOCK_LEVEL);
    }

    private void OnDestroy()
    {
        if (unlockLevel != null)
            unlockLevel.ButtonUp -= HandleUnlockLevelButtonPressed;

        if (unlockAllLevels != null)
            unlockAllLevels.ButtonUp -= HandleUnlockAllLevelsButtonPressed;

        VideoAdRequest.RemoveVideoAdMenu(menuName);

        // Detaches the purchase handlers in case a purchase started here never reported success or
        // failure.
        ChangeInAppHAndlersAttachment(false);

        VideoAdRequest.VideoAdCycleCompleted -= HandleVideoAdCycleCompleted;
        VideoAdRequest.VideoAdCycleCanceled -= HandleVideoAdCycleCanceled;
        VideoAdRequest.VideoAdCycleFailed -= HandleVideoAdCycleFailed;
    }

    private void HandleUnlockAllLevelsButtonPressed(Button obj)
    {
        // Purchase handlers stay attached for one purchase only, because the success and failure
        // handlers both detach them again.
        ChangeInAppHAndlersAttachment(true);

        StoreManager.Instance.TryPurchuase(IAPItemID.iap_level_all);
    }

    private void HandleUnlockLevelButtonPressed(Button obj)
    {
        // Calls the completion handler directly, so this path unlocks without waiting on any ad
        // event. It passes a null ID, which selects the single-level branch of WaitAndUnlock.
        HandleVideoAdCycleCompleted(VideoAdRequest.VideoAdVariant.UNLOCK_LEVEL);
    }

    private void HandleVideoAdCycleFailed(VideoAdRequest.VideoAdVariant videoAdVariant)
    {
        // Each ad outcome handler first removes all three ad handlers, so only one outcome is
        // acted on.
        VideoAdRequest.VideoAdCycleCompleted -= HandleVideoAdCycleCompleted;
        VideoAdRequest.VideoAdCycleCanceled -= HandleVideoAdCycleCanceled;
        VideoAdRequest.VideoAdCycleFailed -= HandleVideoAdCycleFailed;

        MenuManager.Instance.CloseMenu(menuName);
        MenuManager.Instance.OpenMenu("VideoAdNotAvailableMenu", true);
    }

    private void HandleVideoAdCycleCanceled(VideoAdRequest.VideoAdVariant videoAdVariant)
    {
        VideoAdRequest.VideoAdCycleCompleted -= HandleVideoAdCycleCompleted;
        VideoAdRequest.VideoAdCycleCanceled -= HandleVideoAdCycleCanceled;
        VideoAdRequest.VideoAdCycleFailed -= HandleVideoAdCycleFailed;

        MenuManager.Instance.CloseMenu(menuName);
        MenuManager.Instance.OpenMenu("VideoAdCanceledMenu", true);
    }

    private void HandleVideoAdCycleCompleted(VideoAdRequest.VideoAdVariant videoAdVariant)
    {
        VideoAdRequest.VideoAdCycleCompleted -= HandleVideoAdCycleCompleted;
        VideoAdRequest.VideoAdCycleCanceled -= HandleVideoAdCycleCanceled;
        VideoAdRequest.VideoAdCycleFailed -= HandleVideoAdCycleFailed;

        StartCoroutine(WaitAndUnlock(null));
    }

    public void OpenMenu(int levelID)
    {
        OpenMenu(levelID, false);
    }

    public void OpenMenu(int levelID, bool autoLoadAfterUnlock)
    {
        this.levelID = levelID;
        this.autoLoadAfterUnlock = autoLoadAfterUnlock;

        if (missionName != null)
        {
            // For mission 4 this produces "UNLOCK MISSION 4 FOR".
            missionName.text = unlockOneText + " " + levelID + " FOR";
            mission.text = "提前试玩任务" + levelID;
        }

        // Opens the menu by its literal name rather than menuName, so changing menuName in the
        // inspector does not change which menu opens here.
        MenuManager.Instance.OpenMenu("UnlockLevel", true);
    }

    public void ChangeInAppHAndlersAttachment(bool attachmentState)
    {
        if (attachmentState)
        {
            StoreManager.Instance.InAppPurchuaseSuccess += HandleStoreManagerInstanceInAppPurchuaseSuccess;
            StoreManager.Instance.InAppPurchuaseFail += HandleStoreManagerInstanceInAppPurchuaseFail;
        }
        else
        {
            StoreManager.Instance.InAppPurchuaseSuccess -= HandleStoreManagerInstanceInAppPurchuaseSuccess;
            StoreManager.Instance.InAppPurchuaseFail -= HandleStoreManagerInstanceInAppPurchuaseFail;
        }
    }

    private void HandleStoreManagerInstanceInAppPurchuaseFail(string obj)
    {
        ChangeInAppHAndlersAttachment(false);
    }

    private void HandleStoreManagerInstanceInAppPurchuaseSuccess(string iapID)
    {
        ChangeInAppHAndlersAttachment(false);

        StartCoroutine(WaitAndUnlock(iapID));
    }

    private IEnumerator WaitAndUnlock(string iapID)
    {
        yield return StartCoroutine(ParkingGame.Util.WaitForFrames(2));

        // The store reports the item ID as a string, so it is compared with the enum's name. A
        // null ID or any other ID unlocks only the stored mission.
        if (iapID == IAPItemID.iap_level_all.ToString())
        {
            // The unlock and the menu close run inside the callback handed to
            // UnityCallSDK.Instance.jsqbgq, not directly in this coroutine.
            UnityCallSDK.Instance.jsqbgq(() =>
            {
                LevelScoreDataManager.Instance.UnlockAllLevels();
                MenuManager.Instance.CloseMenu(menuName);
            });
        }
        else
        {
            UnityCallSDK.Instance.mfjsgq(() =>
            {
                // Unlocks using the current game mode, difficulty and vehicle type, with the
                // zero-based index levelID - 1.
                LevelScoreDataManager.Instance.UnlockLevel(GameSettings.Instance.levelSettings.GameMode,
                    GameSettings.Instance.levelSettings.GameDifficulty,
                    GameSettings.Instance.levelSettings.VehicleType,
                    levelID - 1);
                MenuManager.Instance.CloseMenu(menuName);
            });
        }

        yield return null;

        // The level name is set only if the index falls within the mode's level list and that
        // level is no longer locked at this point. Otherwise LevelName stays empty when the game
        // scene loads.
        if (autoLoadAfterUnlock)
        {
            string nextLevelName = string.Empty;
            string[] levelList = LevelDataManager.Instance.GetLevelList(GameSettings.Instance.levelSettings.GameMode);
            int levelIndex = levelID - 1;
            if (levelIndex < levelList.Length)
                if (ParkingGame.Gameplay.GameManager.Instance.CurrentModeScoreData[levelIndex].LevelState !=
                    LevelState.Locked)
                    nextLevelName = levelList[levelIndex];

            GameSettings.Instance.levelSettings.GameplayType = GameplayType.SinglePlayer;
            GameSettings.Instance.levelSettings.LevelName = nextLevelName;

            LevelLoader.LoadLevel(UnitySceneManager.GameSceneName);
        }
    }
}
