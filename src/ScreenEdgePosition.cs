/// <summary>
/// An edge of the screen that an object can be placed against.
/// </summary>
public enum ScreenEdgePosition
{
    Top,
    Bottom,
    Left,
    Right
}
