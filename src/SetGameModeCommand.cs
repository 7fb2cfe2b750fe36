using Settings;

/// <summary>
/// A mode button: pressing it makes its mode the current one.
/// </summary>
public class SetGameModeCommand : ButtonCommand
{
    public GameMode gameMode;

    protected override void HandlePressed(Button button)
    {
        base.HandlePressed(button);
        GameSettings.Instance.levelSettings.GameMode = gameMode;
    }
}
