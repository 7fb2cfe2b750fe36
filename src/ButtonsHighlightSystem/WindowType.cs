namespace ButtonsHighlightSystem
{
    /// <summary>
    /// What a WindowComponent is, for ButtonsHighlightManager.ActivateWindow(WindowType).
    /// </summary>
    public enum WindowType
    {
        NONE
    }
}
