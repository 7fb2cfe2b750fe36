/*
 * A button that turns off the DragObserver camera on touch-up; opening the PauseMenu turns the
 * camera back on. At Start, once the app is initialized, the object is shown only when online and
 * only if the remote CAN_DISABLE_GUI flag is true, which defaults to false.
 */
using UnityEngine;

[RequireComponent(typeof(ObserverCollider))]
public class DisableGuiCameraButton : MonoBehaviour
{
    private ObserverCollider col;

    void OnDestroy()
    {
        if (col != null)
        {
            col.TouchUp -= Col_TouchUp;
        }
        if (MenuManager.Instance != null)
        {
            MenuManager.Instance.MenuOpen -= MenuManager_Instance_MenuOpen;
        }
    }

    void Start() 
    {
        if (ApplicationInitialization.IsInitialized)
        {
            if(Application.internetReachability != NetworkReachability.NotReachable)
            {
                HandlePluginManagerIsReady();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        // These subscriptions are made even when the object was just deactivated above.
        col = GetComponent<ObserverCollider>();
        col.TouchUp += Col_TouchUp;
        MenuManager.Instance.MenuOpen += MenuManager_Instance_MenuOpen;
    }
    void HandlePluginManagerIsReady()
    {
        gameObject.SetActive(PluginManagerUtil.GetRemoteParamBool("CAN_DISABLE_GUI", false));
    }

    void MenuManager_Instance_MenuOpen(MenuWindow obj)
    {
        if (obj.name == "PauseMenu")
        {
            DragObserver.Instance.Cam.enabled = true;
        }
    }

    private void Col_TouchUp(ObserverTouch touch)
    {
        DragObserver.Instance.Cam.enabled = false;
    }
}
