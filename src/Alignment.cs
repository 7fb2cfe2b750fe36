/// <summary>
/// Two layout directions: horizontal or vertical.
/// </summary>
public enum Alignment
{
    Horizontal,
    Vertical
}
