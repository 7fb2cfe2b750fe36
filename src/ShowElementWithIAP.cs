/*
 * Shows or hides this GameObject depending on whether an in-app item, or an item it depends on, is
 * owned according to StoreManager. The state is computed in Awake, on every enable, when
 * ApplicationInitialization fires InitializedEvent, and again after a matching purchase succeeds.
 * stateWithIAP picks whether ownership means active or inactive.
 */
using UnityEngine;
using System;
using IAP;

public class ShowElementWithIAP : MonoBehaviour
{
    public IAPItemID itemID;

    public bool stateWithIAP;

    public bool xmlControlled;

    protected virtual void Awake()
    {
        StoreManager.Instance.InAppPurchuaseSuccess += HandleStoreManagerInstanceInAppPurchuaseSuccess;
        // When the stored flag is 1, the state is set immediately; otherwise Init sets it and the
        // flag is written, so the else branch runs only until the first pass stores 1.
        if (PlayerPrefs.GetInt("diyici") == 1)
            SetState(StoreCheck());
        else
        {
            Init();
            PlayerPrefs.SetInt("diyici", 1);
        }

        ApplicationInitialization.InitializedEvent += Init;
    }

    protected void OnEnable()
    {
        SetState(StoreCheck());
    }

    protected virtual void OnDestroy()
    {
        if (StoreManager.Instance != null)
        {
            StoreManager.Instance.InAppPurchuaseSuccess -= HandleStoreManagerInstanceInAppPurchuaseSuccess;
        }

        ApplicationInitialization.InitializedEvent -= Init;
    }

    void Init()
    {
        ApplicationInitialization.InitializedEvent -= Init;

        SetState(StoreCheck());
    }

    /// <summary>
    /// Example: with stateWithIAP false, an owned item deactivates the object and an unowned one
    /// activates it.
    /// </summary>
    protected void SetState(bool inAppState)
    {
        if (inAppState)
        {
            gameObject.SetActive(stateWithIAP);
        }
        else
        {
            gameObject.SetActive(!stateWithIAP);
        }
    }

    protected virtual bool StoreCheck()
    {
        return StoreManager.Instance.ItemOrDependenciesPurchaseCheck(itemID, xmlControlled);
    }

    void HandleStoreManagerInstanceInAppPurchuaseSuccess(string purchasedID)
    {
        // The enum name is compared to the purchased ID string; on a mismatch the ID is parsed
        // back to IAPItemID so StoreManager can report whether itemID depends on it, and an ID
        // that is not an IAPItemID name makes Enum.Parse throw.
        bool isInPurhase = itemID.ToString() == purchasedID;

        if (!isInPurhase)
        {
            IAPItemID purchasedIAPItemID = (IAPItemID)Enum.Parse(typeof(IAPItemID), purchasedID);

            isInPurhase = StoreManager.Instance.ItemDependencyCheck(itemID, purchasedIAPItemID);
        }

        // Only turns the owned state on; an unrelated purchase leaves the object as it is.
        if (isInPurhase)
        {
            SetState(true);
        }
    }
}
