/*
 * Declares whether a level is locked or unlocked. The default value (0) is Locked.
 */
namespace ParkingGame.Scoring
{
    public enum LevelState
    {
        Locked,
        Unlocked
    }
}
