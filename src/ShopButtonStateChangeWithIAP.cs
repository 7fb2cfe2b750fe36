/*
 * Toggles a shop button's collider based on whether an IAP item or one of its dependencies has
 * been bought, and swaps its renderers to a disabled material when the button ends up unclickable.
 * Awake hooks the store's purchase-success event and sets the state at once. If the app is not
 * initialized yet, the state is set a first time and set again from the initialization event.
 * Later purchases update the state only when they unlock this item.
 */
using System;
using IAP;
using UnityEngine;
using ParkingGame.GlobalInputControler;


/*			IAP STUFF	*/
public class ShopButtonStateChangeWithIAP : MonoBehaviour {

    /*			INSPECTOR	*/
    public IAPItemID itemID;
    /// <summary>
    /// Inverts the rule: true makes the button clickable only after purchase, false only before it.
    /// </summary>
    public bool stateWithIAP = false;

    public Material materialDisabled;
    public Renderer[] renderers;

    public bool xmlControlled = false;

    /*			UNITY CALLBACKS	*/
    void Awake() {
        StoreManager.Instance.InAppPurchuaseSuccess += HandleStoreManagerInstanceInAppPurchuaseSuccess;

        // An empty inspector array falls back to this object's own renderers; a null array stays
        // null.
        if (renderers != null && renderers.Length == 0) {
            renderers = GetComponents<Renderer>();
        }

        if (ApplicationInitialization.IsInitialized) {
            Init();
        }
        else {
            SetState(StoreCheck());
            ApplicationInitialization.InitializedEvent += Init;
        }

    }

    void OnDestroy() {
        if (StoreManager.Instance != null) {
            StoreManager.Instance.InAppPurchuaseSuccess -= HandleStoreManagerInstanceInAppPurchuaseSuccess;
        }
        ApplicationInitialization.InitializedEvent -= Init;
    }

    private void Init() {
        ApplicationInitialization.InitializedEvent -= Init;
        SetState(StoreCheck());
    }

    /// <summary>
    /// Example with stateWithIAP true: when purchased, the collider is enabled and the materials
    /// are kept; when not purchased, the collider is disabled and materialDisabled is applied. This
    /// method only ever sets materialDisabled and never restores another material.
    /// </summary>
    private void SetState(bool inAppState) {
        if (inAppState) {
            GetComponent<Collider>().enabled = stateWithIAP;
            if (!stateWithIAP) {
                for (int i = 0; i < renderers.Length; i++) {
                    if (renderers[i] != null) {
                        renderers[i].sharedMaterial = materialDisabled;
                    }
                }
            }
        } else {
            GetComponent<Collider>().enabled = !stateWithIAP;
            if (stateWithIAP) {
                for (int i = 0; i < renderers.Length; i++) {
                    if (renderers[i] != null) {
                        renderers[i].sharedMaterial = materialDisabled;
                    }
                }
            }
        }
    }

    protected virtual bool StoreCheck() {
        return StoreManager.Instance.ItemOrDependenciesPurchaseCheck(itemID, xmlControlled);
    }

    private void HandleStoreManagerInstanceInAppPurchuaseSuccess(string purchasedID) {
        Debug.Log(("111" + itemID.ToString()));
        Debug.Log(("222" + purchasedID));


        bool inAppState = itemID.ToString() == purchasedID;
        Debug.Log(("333" + inAppState));
        if (!inAppState) {
            // Enum.Parse throws if purchasedID is not the name of an IAPItemID value.
            IAPItemID purchasedIAPItemID = (IAPItemID)Enum.Parse(typeof(IAPItemID), purchasedID);
            inAppState = StoreManager.Instance.ItemDependencyCheck(itemID, purchasedIAPItemID);
        }

        // A purchase that does not unlock this item leaves the current state untouched.
        if (inAppState) {

            SetState(inAppState);
        }
        Debug.Log(("111" + itemID.ToString()));
        Debug.Log(("222" + purchasedID));
    }

}
