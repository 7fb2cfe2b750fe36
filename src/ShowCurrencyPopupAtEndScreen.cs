/// <summary>
/// The end screen's currency popup. It holds the order in which the game presents its vehicles:
/// the mission list selects the entry at the current vehicle's place in it.
/// </summary>
public class ShowCurrencyPopupAtEndScreen
{
    public static readonly VehicleType[] VehicleTypesOrder = { VehicleType.Default, VehicleType.Truck, VehicleType.Bus };
}
