/// <summary>
/// The bus's door button (the "ChangeDoorButton" object): each press opens the doors when they are
/// closed and closes them when they are open. ComfortPoints shows it after a bus stop.
/// </summary>
public class ChangeDoorCommand : ButtonCommand
{
    public bool DoorsOpened { get; set; }

    protected override void HandlePressed(Button button)
    {
        DoorsOpened = !DoorsOpened;
    }
}
