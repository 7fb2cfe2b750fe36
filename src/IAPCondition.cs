/*
 * A button condition that counts as met once the store reports the item or its dependencies as
 * purchased. TryFulfilling first prefers the currency purchase menu. Otherwise it subscribes to
 * the store's success and fail events and starts a purchase; for five item IDs the purchase is
 * started only inside a delegate passed to a UnityCallSDK method. Either event unsubscribes both
 * handlers before reporting failure or fulfilment, and OnDestroy unsubscribes them too.
 */
using System.Collections;
using Framework.Core;
using UnityEngine;

public class IAPCondition : ButtonConditionAsync
{
	public IAP.IAPItemID itemID;

	public bool informIfAlreadyPurchuased;

	private void OnDestroy()
	{
		ChangeStoreHandlersAttachment(state: false);
	}

	public override bool IsFullfiled()
	{
		return IAP.StoreManager.Instance.ItemOrDependenciesPurchaseCheck(itemID);
	}

	private bool CanOpenCurrencyMenu()
	{
		// The menu is looked up by the instance's name, so the currency path is refused when no
		// instance exists.
		if ((bool)CurrencyIAPMenu.Instance)
		{
			MenuWindow menu = MenuManager.Instance.GetMenu(CurrencyIAPMenu.Instance.name);
			// All three checks must hold: currency purchase allowed, menu registered, and menu not
			// already open. If the menu is open, control falls through to a direct purchase.
			return IAP.StoreManager.Instance.CanPurchaseWithCurrency(itemID) && menu != null && menu.CurrentMenuState != MenuWindow.MenuState.Open;
		}
		return false;
	}

	public override void TryFulfilling()
	{
		if (CanOpenCurrencyMenu())
		{
			CurrencyIAPMenu.Instance.OpenMenu(itemID);
			return;
		}
		switch (itemID)
		{
		case IAP.IAPItemID.iap_level_Kids:
			// Handlers are attached and the purchase is started only when this method invokes the
			// delegate, so if it never does, no store event is awaited.
			UnityCallSDK.Instance.jdms(delegate
			{
				ChangeStoreHandlersAttachment(state: true);
				IAP.StoreManager.Instance.TryPurchuase(itemID, informIfAlreadyPurchuased);
			});
			break;
		case IAP.IAPItemID.iap_unlimited_chances:
			UnityCallSDK.Instance.yjsjdh(delegate
			{
				ChangeStoreHandlersAttachment(state: true);
				IAP.StoreManager.Instance.TryPurchuase(itemID, informIfAlreadyPurchuased);
			});
			break;
		case IAP.IAPItemID.iap_level_Baby:
			UnityCallSDK.Instance.wdms(delegate
			{
				ChangeStoreHandlersAttachment(state: true);
				IAP.StoreManager.Instance.TryPurchuase(itemID, informIfAlreadyPurchuased);
			});
			break;
		case IAP.IAPItemID.iap_deluxe:
			UnityCallSDK.Instance.gjms(delegate
			{
				ChangeStoreHandlersAttachment(state: true);
				IAP.StoreManager.Instance.TryPurchuase(itemID, informIfAlreadyPurchuased);
			});
			break;
		case IAP.IAPItemID.iap_level_Fun:
			UnityCallSDK.Instance.qwms(delegate
			{
				ChangeStoreHandlersAttachment(state: true);
				IAP.StoreManager.Instance.TryPurchuase(itemID, informIfAlreadyPurchuased);
			});
			break;
		default:
			ChangeStoreHandlersAttachment(state: true);
			IAP.StoreManager.Instance.TryPurchuase(itemID, informIfAlreadyPurchuased);
			break;
		}
	}

	private void ChangeStoreHandlersAttachment(bool state)
	{
		if (state)
		{
			// Each call adds one subscription per event; the first success or fail removes both.
			IAP.StoreManager.Instance.InAppPurchuaseSuccess += HandleStoreManagerInstanceInAppPurchuaseSuccess;
			IAP.StoreManager.Instance.InAppPurchuaseFail += HandleStoreManagerInstanceInAppPurchuaseFail;
		}
		else
		{
			IAP.StoreManager.Instance.InAppPurchuaseSuccess -= HandleStoreManagerInstanceInAppPurchuaseSuccess;
			IAP.StoreManager.Instance.InAppPurchuaseFail -= HandleStoreManagerInstanceInAppPurchuaseFail;
		}
	}

	private void HandleStoreManagerInstanceInAppPurchuaseFail(string obj)
	{
		ChangeStoreHandlersAttachment(state: false);
		OnConditionFailedEvent();
	}

	private void HandleStoreManagerInstanceInAppPurchuaseSuccess(string obj)
	{
		ChangeStoreHandlersAttachment(state: false);
		// StartCoroutine cannot run on an inactive object, so the inactive case reports fulfilment
		// at once.
		if (base.gameObject.activeInHierarchy)
		{
			StartCoroutine("WaitAndCallFullfilled");
		}
		else
		{
			OnConditionFullfilled();
		}
	}

	private IEnumerator WaitAndCallFullfilled()
	{
		// Fulfilment is reported two frames after the success event.
		yield return StartCoroutine(ParkingGame.Util.WaitForFrames(2));
		OnConditionFullfilled();
	}
}
