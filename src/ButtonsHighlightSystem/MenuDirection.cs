namespace ButtonsHighlightSystem
{
    /// <summary>
    /// A direction the highlight moves in.
    /// </summary>
    public enum MenuDirection
    {
        UP,
        DOWN,
        LEFT,
        RIGHT
    }
}
