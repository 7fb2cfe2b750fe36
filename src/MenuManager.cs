using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the open menu windows in the order they were opened and opens and closes them by name.
/// MenuOpen and MenuClose are raised when a window starts to open or close, MenuOpened and
/// MenuClosed when it has finished; while an animated window is opening or closing it counts in
/// WindowsInCycle. It lives across scene loads; each scene's windows register with it.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public static MenuManager Instance { get; private set; }

    private readonly List<MenuWindow> menus = new List<MenuWindow>();
    private readonly List<MenuWindow> openMenus = new List<MenuWindow>();

    public event Action<MenuWindow> MenuOpen;
    public event Action<MenuWindow> MenuClose;
    public event Action<MenuWindow> MenuOpened;
    public event Action<MenuWindow> MenuClosed;

    /// <summary>
    /// Windows that are in the middle of an animated open or close.
    /// </summary>
    public int WindowsInCycle { get; private set; }

    /// <summary>
    /// The last opened window that is not a popup, or null.
    /// </summary>
    public MenuWindow CurrentMenu
    {
        get { return openMenus.FindLast(menu => menu.windowType != MenuWindowType.PopupWindow); }
    }

    /// <summary>
    /// The last opened popup window, or null.
    /// </summary>
    public MenuWindow CurrentPopupMenu
    {
        get { return openMenus.FindLast(menu => menu.windowType == MenuWindowType.PopupWindow); }
    }

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        foreach (MenuWindow menu in GetComponentsInChildren<MenuWindow>(true))
        {
            RegisterMenu(menu);
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void RegisterMenu(MenuWindow menu)
    {
        if (!menus.Contains(menu))
        {
            menus.Add(menu);
        }
    }

    public void UnregisterMenu(MenuWindow menu)
    {
        menus.Remove(menu);
        openMenus.Remove(menu);
    }

    public MenuWindow GetMenu(string menuName)
    {
        return menus.Find(menu => menu != null && menu.name == menuName);
    }

    public void OpenMenu(string menuName)
    {
        OpenMenu(menuName, true);
    }

    /// <summary>
    /// Opens the named window over the open ones; a window that is already open only moves to the
    /// top.
    /// </summary>
    public void OpenMenu(string menuName, bool animated)
    {
        MenuWindow menu = GetMenu(menuName);
        if (menu == null)
        {
            Debug.LogWarning("MenuManager: no menu named " + menuName);
            return;
        }
        if (openMenus.Remove(menu))
        {
            openMenus.Add(menu);
            return;
        }
        openMenus.Add(menu);
        OnMenuOpen(menu);
        menu.SetState(MenuWindow.MenuState.Opening);
        if (animated && menu.transitionTime > 0f)
        {
            StartCoroutine(FinishTransition(menu, MenuWindow.MenuState.Open));
        }
        else
        {
            menu.SetState(MenuWindow.MenuState.Open);
            OnMenuOpened(menu);
        }
    }

    public void CloseMenu(string menuName)
    {
        CloseMenu(menuName, true);
    }

    public void CloseMenu(string menuName, bool animated)
    {
        MenuWindow menu = openMenus.Find(open => open.name == menuName);
        if (menu != null)
        {
            Close(menu, animated);
        }
    }

    public void GoBack()
    {
        GoBack(true);
    }

    /// <summary>
    /// Closes the window opened last.
    /// </summary>
    public void GoBack(bool animated)
    {
        if (openMenus.Count > 0)
        {
            Close(openMenus[openMenus.Count - 1], animated);
        }
    }

    private void Close(MenuWindow menu, bool animated)
    {
        openMenus.Remove(menu);
        OnMenuClose(menu);
        if (animated && menu.transitionTime > 0f)
        {
            menu.SetState(MenuWindow.MenuState.Closing);
            StartCoroutine(FinishTransition(menu, MenuWindow.MenuState.Closed));
        }
        else
        {
            menu.SetState(MenuWindow.MenuState.Closed);
            OnMenuClosed(menu);
        }
    }

    private IEnumerator FinishTransition(MenuWindow menu, MenuWindow.MenuState endState)
    {
        WindowsInCycle++;
        float endTime = Time.realtimeSinceStartup + menu.transitionTime;
        while (Time.realtimeSinceStartup < endTime)
        {
            yield return null;
        }
        WindowsInCycle--;
        // A later open or close of the window overtook this transition: that one decides.
        MenuWindow.MenuState startState = endState == MenuWindow.MenuState.Open
            ? MenuWindow.MenuState.Opening : MenuWindow.MenuState.Closing;
        if (menu == null || menu.CurrentMenuState != startState)
        {
            yield break;
        }
        menu.SetState(endState);
        if (endState == MenuWindow.MenuState.Open)
        {
            OnMenuOpened(menu);
        }
        else
        {
            OnMenuClosed(menu);
        }
    }

    private void OnMenuOpen(MenuWindow menu)
    {
        if (MenuOpen != null)
            MenuOpen(menu);
    }

    private void OnMenuClose(MenuWindow menu)
    {
        if (MenuClose != null)
            MenuClose(menu);
    }

    private void OnMenuOpened(MenuWindow menu)
    {
        if (MenuOpened != null)
            MenuOpened(menu);
    }

    private void OnMenuClosed(MenuWindow menu)
    {
        if (MenuClosed != null)
            MenuClosed(menu);
    }

    /// <summary>
    /// The device's back key (Escape) closes the window opened last.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GoBack();
        }
    }
}
