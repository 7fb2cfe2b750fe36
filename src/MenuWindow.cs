using UnityEngine;

/// <summary>
/// One menu screen, found by its object's name. It registers with MenuManager on Awake and hides
/// itself until opened; an animated open or close takes transitionTime seconds of real time.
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
        if (CurrentMenuState == MenuState.Closed)
        {
            gameObject.SetActive(false);
        }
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
        gameObject.SetActive(state != MenuState.Closed);
    }
}
