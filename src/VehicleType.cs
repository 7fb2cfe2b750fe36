/// <summary>
/// The player's vehicles; NotSet stands for no vehicle chosen.
/// </summary>
public enum VehicleType
{
    Default,
    Truck,
    Bus,
    NotSet
}
