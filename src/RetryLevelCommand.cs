/*
 * Restarts the current level on a button press: it leaves the current menu, swaps the background
 * menu for the loading screen, restarts gameplay and closes the banner ad.
 */
using UnityEngine.UI;
using PluginManagement;

public class RetryLevelCommand : ButtonCommand
{
    protected override void HandlePressed(Button button)
    {
        base.HandlePressed(button);

        MenuManager.Instance.GoBack(false);
        MenuManager.Instance.CloseMenu("BackgroundMenu", false);
        MenuManager.Instance.OpenMenu("Loading", false);

        ParkingGame.Gameplay.GameManager.Instance.RestartLevel();
        UnityCallSDK.Instance.shangxiaqihuan = true;
        UnityCallSDK.U3dCallSDK(ADsID.CloseBanner);
    }
}
