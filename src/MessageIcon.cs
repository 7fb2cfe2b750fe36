/// <summary>
/// The icon shown beside an on-screen message.
/// </summary>
public enum MessageIcon
{
    None,
    Warning
}
