namespace ButtonsHighlightSystem
{
    /// <summary>
    /// A button's own way to tell whether it can be highlighted, called with the parameters
    /// assigned along with it.
    /// </summary>
    public delegate bool CustomIsButtonActiveMethod(params object[] parameters);
}
