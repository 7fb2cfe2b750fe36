/*
 * Toggle button for inverted input, whose state is kept in the remote pref "invertInput" and
 * pushed to FlightManager. The stored value is read at Start and each time a menu opens. Taps flip
 * it, and outside the "menu" scene the button also follows FlightManager's InvertInput event.
 * SetOn and SetOff save the value, swap the on and off visuals, and update FlightManager.
 */
using UnityEngine;
using PluginAgents;
using InputManagement;

public class InvertJoystickButton : MonoBehaviour
{
    private ObserverCollider oc;
    public GameObject visON;
    public GameObject visOFF;
    private bool isON = false;

    private void OnDestroy()
    {
        // Both unsubscriptions are null-guarded because either singleton may be null at this
        // point.
        if (FlightManager.Instance != null) FlightManager.Instance.InvertInput -= HandleInvertJoy;
        if (MenuManager.Instance != null) MenuManager.Instance.MenuOpen -= HandleMenuOpen;
    }

    // Use this for initialization
    void Start()
    {
        Check();

        oc = this.GetComponent<ObserverCollider>();
        oc.TouchDown += HandleTouchDown;

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "menu")
        {
            if (FlightManager.Instance != null) { FlightManager.Instance.InvertInput += HandleInvertJoy; }
        }

        MenuManager.Instance.MenuOpen += HandleMenuOpen;
    }

    private void HandleMenuOpen(MenuWindow obj)
    {
        Check();
    }

    private void Check()
    {
        // 1 means on; 0 and the default 100 both mean off. Any other value leaves the current
        // state unchanged.
        switch (RemotePrefsAgent.GetInt("invertInput", 100))
        {
            case (0):
                {
                    SetOff();
                    break;
                }
            case (1):
                {
                    SetOn();
                    break;
                }
            case (100):
                {
                    SetOff();
                    break;
                }
        }

    }

    private void HandleInvertJoy(bool invert)
    {
        // Acts only on a change, so a repeated event doesn't save and resend the same state.
        if (invert && !isON) { SetOn(); }
        else if (!invert && isON) { SetOff(); }
    }

    private void HandleTouchDown(ObserverTouch touch)
    {
        if (isON) { SetOff(); }
        else { SetOn(); }

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "menu")
        {
            if (FlightManager.Instance != null) { FlightManager.Instance.SetInvertInputMode(isON); }
        }
    }

    private void SetOn()
    {
        RemotePrefsAgent.SetInt("invertInput", 1);

        isON = true;
        visON.SetActive(true);
        visOFF.SetActive(false);

        if (FlightManager.Instance != null) { FlightManager.Instance.SetInvertInputMode(true); }
    }

    private void SetOff()
    {
        RemotePrefsAgent.SetInt("invertInput", 0);

        isON = false;
        visON.SetActive(false);
        visOFF.SetActive(true);

        if (FlightManager.Instance != null) { FlightManager.Instance.SetInvertInputMode(false); }
    }
}
