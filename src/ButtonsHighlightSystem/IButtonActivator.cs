namespace ButtonsHighlightSystem
{
    /// <summary>
    /// What a highlighted button does when the controller presses it or the highlight moves on or
    /// off it.
    /// </summary>
    public interface IButtonActivator
    {
        void OnButtonDown();

        void OnButtonUpdate();

        void OnButtonUp();

        void OnPointerEnter();

        void OnPointerExit();
    }
}
