/*
 * Opens a hidden developer prompt after a fixed sequence of taps on screen corners, accepted only
 * in the menu scene while the Shop menu is current. Update passes each finished first touch to
 * ProcessTouch, which steps through screenRects. Completing the sequence sets isConsoleOpen, and
 * OnGUI then draws buttons to wipe local data or refresh the remote config. Init must run before
 * any touches are processed, because it reads the remote switch and builds the rects.
 */
using UnityEngine;
using PluginAgents;
using System.IO;

public class DevGUITools : MonoBehaviourSingleton<DevGUITools>
{

    private bool isCorrectScene;
    private bool disableDevConfig;

    private bool isConsoleOpen;
    /// <summary>
    /// Index of the next rect the sequence expects; zero means no progress.
    /// </summary>
    private int lastTouchID;
   
    private readonly string testConfigNameAppendix = "_Test";

    private readonly string localParameterUrlKey = "xmlUrl";

    private readonly string[] promptButtonsPM = new string[] { "PM 1", "PM 2" };
    private readonly string[] promptButtons = new string[] { "Clear" };
    
    private Rect[] screenRects;
    private readonly string allowedMenuName = "Shop";

    private void Awake()
    {
        HandleLoadSceneFinished(UnitySceneManager.CurrentSceneName);
        UnitySceneManager.LoadSceneFinished += HandleLoadSceneFinished;
    }

    void OnDestroy()
    {
        UnitySceneManager.LoadSceneFinished -= HandleLoadSceneFinished;
    }

    void HandleLoadSceneFinished(string obj)
    {
        // Evaluated again on every scene load, and once in Awake for the scene already loaded.
        isCorrectScene = obj == UnitySceneManager.MenuSceneName;
    }

    void Update()
    {
        if (!disableDevConfig && isCorrectScene && MenuManager.Instance != null
            && MenuManager.Instance.CurrentMenu != null
            && MenuManager.Instance.CurrentMenu.name == allowedMenuName
            && Input.touchCount > 0
            && Input.touches[0].phase == TouchPhase.Ended)
        {
            ProcessTouch(Input.touches[0].position);
        }
    }

    /// <summary>
    /// The button size is fixed from the screen size read when the component is constructed.
    /// </summary>
    private readonly GUILayoutOption[] buttonOptions = new GUILayoutOption[]
    {
        GUILayout.Width(Screen.width / 8f), GUILayout.Height(Screen.height / 8f)
    };
    void OnGUI()
    {
        if (isConsoleOpen)
        {
            for (int i = 0; i < promptButtons.Length; i++)
            {
                ButtonView(i, promptButtons, ButtonAction);
            }
            for (int i = 0; i < promptButtonsPM.Length; i++)
            {
                ButtonView(i, promptButtonsPM, PMButtonAction);
            }
        }
    }

    void ButtonView(int button, string[] buttons, System.Action<int> buttonAction)
    {
        if (GUILayout.Button(buttons[button], buttonOptions))
        {
            buttonAction(button);
            // Any button press closes the prompt after its action runs.
            isConsoleOpen = false;
        }
    }

    public void Init()
    {
        disableDevConfig = PluginManagerUtil.GetRemoteParamBool(RemoteParamName.DISABLE_CONFIG_GESTURE);
        if (disableDevConfig)
        {
            // Disabling the component stops Update and OnGUI, so the gesture is ignored entirely.
            enabled = false;
        }
        else
        {
            enabled = true;
        }
        float width = Screen.width / 4f;
        // The height is also taken from the width, so each region is a square a quarter of the
        // screen width across.
        float height = Screen.width / 4f;
        // Touch positions start at the bottom-left, so the order is bottom-left, bottom-right,
        // top-right, top-left, then bottom-right again, five taps in all.
        screenRects = new Rect[] { new Rect(0, 0, width, height), new Rect(Screen.width - width, 0, width, height), new Rect(Screen.width - width, Screen.height - height, width, height),
            new Rect(0, Screen.height - height, width, height), new Rect(Screen.width - width, 0, width, height)
    }
        ;
    }

    void ProcessTouch(Vector2 touchPosition)
    {
        if (lastTouchID < screenRects.Length
                                    && screenRects[lastTouchID].Contains(touchPosition))
        {
            if (lastTouchID == screenRects.Length - 1)
            {
                OpenDevPrompt();
                lastTouchID = 0;
            }
            else
            {
                lastTouchID++;
            }
        }
        else if (lastTouchID != 0)
        {
            // A tap outside the expected rect restarts the sequence and does not count as a first
            // tap, even if it lands in the first rect.
            lastTouchID = 0;
        }
    }

    private void OpenDevPrompt()
    {
        Debug.Log("OPEN CONSOLE");
        isConsoleOpen = true;
    }

    private void ButtonAction(int value)
    {
        if (value == 0)
        {
            Debug.Log("DEV CMD CLEARING");
            RemotePrefsAgent.DeleteAll();
            
            if (Directory.Exists(Application.persistentDataPath))
            {
                // Only subdirectories are deleted; files directly in the persistent data folder
                // remain.
                string[] directories = Directory.GetDirectories(Application.persistentDataPath);
                for (int i = 0; i < directories.Length; i++)
                {
                    Directory.Delete(directories[i], true);
                }
            }
            Application.Quit();
        }
        
    }


    private void PMButtonAction(int value)
    {
        if (value == 0)
        {
            Debug.Log("DEV CMD REFRESHING CONFIG");
            PluginManager.RefreshConfig();
        }
        else if (value == 1)
        {
            Debug.Log("DEV CMD REFRESHING TEST CONFIG: " + testConfigNameAppendix);
            // The test config address is the local xmlUrl parameter with the suffix appended.
            PluginManager.RefreshConfig(PluginManager.GetLocalParameter(localParameterUrlKey) + testConfigNameAppendix);
        }
    }
}
