/// <summary>
/// Texts the game shows in messages.
/// </summary>
public static class MiscTexts
{
    public static string levelEndZoneWarning = "Turn back, you are leaving the level!";
}
