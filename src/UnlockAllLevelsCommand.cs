/*
 * On press, all levels are unlocked only when the all-levels store item checks as purchased.
 */
using ParkingGame.Scoring;
using IAP;

public class UnlockAllLevelsCommand : ButtonCommand
{
	protected override void HandlePressed (Button button)
	{
		base.HandlePressed (button);
		if (IAP.StoreManager.Instance.ItemPurchuaseCheck(IAP.IAPItemID.iap_level_all))
		{
			LevelScoreDataManager.Instance.UnlockAllLevels();
		}
	}
}
