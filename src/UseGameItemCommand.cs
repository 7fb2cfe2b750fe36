/*
 * A button that, after the base press handling, asks the store to use the game item set in itemID.
 */
using IAP;
using ParkingGame.Gameplay;

public class UseGameItemCommand : ButtonCommand
{
    public GameItemID itemID;

    protected override void HandlePressed(Button button)
    {
        base.HandlePressed(button);

        StoreManager.Instance.UseGameItem(itemID);
    }
}
