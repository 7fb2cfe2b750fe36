/*
 * Retry button that sometimes opens the "GameMode" menu instead of restarting. Each qualifying
 * press adds to a saved retry counter, and when the counter reaches a remotely set interval, the
 * menu opens and the counter goes back to zero. Closing that menu after it has opened restores the
 * loaded level settings and takes one off the counter.
 */
using System;
using System.Linq;
using UnityEngine.UI;
using PluginManagement;
using PluginAgents;
using Settings;

public class RetryLevelWithModeMenuCommand : ButtonCommand
{
    private string menuName = "GameMode";
    public GameMode[] noModeMenu;
    
    /// <summary>
    /// Set once the GameMode menu has opened, and only then does its closing count.
    /// </summary>
    private bool wasOpened;

    protected override void Awake()
    {
        base.Awake();
        MenuManager.Instance.MenuOpened += HandleMenuManagerInstanceMenuOpened;
        MenuManager.Instance.MenuClosed += HandleMenuManagerInstanceMenuClosed;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        MenuManager.Instance.MenuOpened -= HandleMenuManagerInstanceMenuOpened;
        MenuManager.Instance.MenuClosed -= HandleMenuManagerInstanceMenuClosed;
    }

    private void HandleMenuManagerInstanceMenuOpened(MenuWindow obj)
    {
        if (obj.name == menuName)
        {
            wasOpened = true;
        }
    }

    private void HandleMenuManagerInstanceMenuClosed(MenuWindow obj)
    {
        if (obj.name == menuName
            && wasOpened)
        {
            GameSettings.Instance.ResetLevelSettingsToLoaded();
            var cnt = RemotePrefsAgent.GetInt(PrefNamesInt.RetryCountSinceModePopup.ToString());
            // The popup reset the counter to 0, so this leaves it at -1; with an interval of 3,
            // the next popup then needs four more qualifying retries.
            cnt--;
            RemotePrefsAgent.SetInt(PrefNamesInt.RetryCountSinceModePopup.ToString(), cnt);
        }
    }

    protected override void HandlePressed(Button button)
    {
        base.HandlePressed(button);

        // The popup is considered only when the current mode is not in noModeMenu, deluxe is not
        // owned, and at least one of the three level items is not owned.
        if (!noModeMenu.Contains(GameSettings.Instance.levelSettings.GameMode)
            && !IAP.StoreManager.Instance.ItemPurchuaseCheck(IAP.IAPItemID.iap_deluxe)
            && (!IAP.StoreManager.Instance.ItemPurchuaseCheck(IAP.IAPItemID.iap_level_Baby)
            || !IAP.StoreManager.Instance.ItemPurchuaseCheck(IAP.IAPItemID.iap_level_Fun)
            || !IAP.StoreManager.Instance.ItemPurchuaseCheck(IAP.IAPItemID.iap_level_Kids)))
        {
            var intervalText = PluginManagerUtil.GetRemoteParameter(RemoteParamName.MODE_POPUP_INTERVAL);
            int interval;
            // A missing or non-numeric interval skips the counter and restarts at once; an
            // interval of zero or less still counts retries but never opens the menu.
            if (!string.IsNullOrEmpty(intervalText)
                && int.TryParse(intervalText, out interval))
            {
                var cnt = RemotePrefsAgent.GetInt(PrefNamesInt.RetryCountSinceModePopup.ToString());
                cnt++;
                RemotePrefsAgent.SetInt(PrefNamesInt.RetryCountSinceModePopup.ToString(), cnt);
                if (interval > 0 && cnt >= interval)
                {
                    MenuManager.Instance.OpenMenu(menuName);
                    RemotePrefsAgent.SetInt(PrefNamesInt.RetryCountSinceModePopup.ToString(), 0);
                    // Returning here leaves the level unrestarted while the menu is shown.
                    return;
                }
            }
        }

        Restart();
    }
    
    void Restart()
    {
        MenuManager.Instance.GoBack();
        MenuManager.Instance.CloseMenu("BackgroundMenu", false);
        MenuManager.Instance.OpenMenu("Loading", false);

        ParkingGame.Gameplay.GameManager.Instance.RestartLevel();
        UnityCallSDK.Instance.shangxiaqihuan = true;
        UnityCallSDK.U3dCallSDK(ADsID.CloseBanner);  
    }
}
