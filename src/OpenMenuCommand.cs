/*
 * Handles a menu button press, ignoring it while About.isOpen is set; "GuanYu" shows the go
 * object, any other name opens through MenuManager, then Shop, PauseMenu and more send SDK calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenMenuCommand : ButtonCommand
{
    public GameObject go;
    public string menuName;

    protected override void HandlePressed(Button button)
    {
        if (About.isOpen)
        {
            return;
        }
        base.HandlePressed(button);
        if (menuName.Equals("GuanYu"))
        {
            if (go != null)
            {
                go.SetActive(true);
                // Set only when go exists, so a missing go leaves later presses enabled.
                About.isOpen = true;
            }
        }
        else
        {
            MenuManager.Instance.OpenMenu(menuName);
        }
        // Names other than these three send no SDK call.
        switch(this.menuName)
        {
            case "Shop":
                // GetInt gives 0 for an absent key, so the gated call is skipped.
                if (PlayerPrefs.GetInt("djs") == 1)
                {
                    UnityCallSDK.U3dCallSDK("118");
                }
                UnityCallSDK.U3dCallSDKGameProgress("Scene_Stage_SCCS", null, null, null, null);
                break;
            case "PauseMenu":
                if (PlayerPrefs.GetInt("djs") == 1)
                {
                    UnityCallSDK.U3dCallSDK("105");
                }
                    break;
            case "more":
                UnityCallSDK.U3dCallSDK("902");
                break;
                    
        }
    }
}
