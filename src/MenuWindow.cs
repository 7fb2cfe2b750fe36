using UnityEngine;

/// <summary>
/// One menu screen, found by its object's name. It registers with MenuManager on Awake and hides
/// its content until opened; an animated open or close takes transitionTime seconds of real time.
/// </summary>
public class MenuWindow : MonoBehaviour
{
    public enum MenuState
    {
        Closed,
        Opening,
        Open,
        Closing
    }

    public MenuWindowType windowType = MenuWindowType.Window;
    public float transitionTime = 0.3f;

    public MenuState CurrentMenuState { get; private set; }

    void Awake()
    {
        if (MenuManager.Instance != null)
        {
            MenuManager.Instance.RegisterMenu(this);
        }
        ShowContent(CurrentMenuState != MenuState.Closed);
    }

    void OnDestroy()
    {
        if (MenuManager.Instance != null)
        {
            MenuManager.Instance.UnregisterMenu(this);
        }
    }

    public void SetState(MenuState state)
    {
        CurrentMenuState = state;
        ShowContent(state != MenuState.Closed);
    }

    /// <summary>
    /// The window's content is its children; the window object itself stays active, so scripts on
    /// it follow the menu's events while it is closed.
    /// </summary>
    private void ShowContent(bool show)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(show);
        }
    }
}
