/*
 * Uses MovementHelper's behaviour unchanged, overriding none of its members.
 */
namespace ParkingGame
{
    public class FixedHeightMovementHelper : MovementHelper
    {
    }
}
