/// <summary>
/// A popup window opens over the current menu and is closed first on back.
/// </summary>
public enum MenuWindowType
{
    Window,
    PopupWindow
}
