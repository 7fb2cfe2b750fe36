/// <summary>
/// A ButtonCommand that stands for one choice of a switch (such as a camera position); the owner of
/// the switch reads the choice from the subclass.
/// </summary>
public class SwitchButtonCommand : ButtonCommand
{
}
