/// <summary>
/// The clock an animation runs on: game time stops while Time.timeScale is 0, real time does not.
/// </summary>
public enum TimeMode
{
    GameTime,
    RealTime
}
