namespace ParkingGame.Traffic
{
    /// <summary>
    /// How the level editor holds a traffic point's Bezier handles.
    /// </summary>
    public enum HandlesLock
    {
        RecommendedPosition
    }
}
