namespace ParkingGame.Traffic
{
    /// <summary>
    /// The traffic cars, one prefab each in Resources (TrafficManager.vehiclesPath + the name).
    /// </summary>
    public enum TrafficVehicleType
    {
        Car,
        Van,
        Truck
    }
}
