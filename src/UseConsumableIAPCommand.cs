/*
 * A button that, after the base press handling, uses up one store item chosen by itemID.
 */
using IAP;
using ParkingGame.Gameplay;

public class UseConsumableIAPCommand : ButtonCommand
{
    public IAPItemID itemID;

    protected override void HandlePressed(Button button)
    {
        base.HandlePressed(button);

        StoreManager.Instance.UseConsumableItem(itemID);
    }
}
