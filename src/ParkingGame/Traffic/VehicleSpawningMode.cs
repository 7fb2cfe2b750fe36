namespace ParkingGame.Traffic
{
    /// <summary>
    /// How a spawn point picks the type of its car: any type at random, or the point's
    /// TrafficVehicleType.
    /// </summary>
    public enum VehicleSpawningMode
    {
        Random,
        Selected
    }
}
