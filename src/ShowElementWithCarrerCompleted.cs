/*
 * Marks a career-mode element as unlocked or locked through its material. It counts as unlocked
 * when no level of the chosen mode is locked, or when the IAP item or one of its dependencies has
 * been bought. An unlocked element gets normalMaterial. A locked element gets dissabledMaterial
 * only on devices whose performance class is above the inspector threshold; otherwise its material
 * is left as is. The state is evaluated again on initialization, on enable, on performance-class
 * changes and after purchases.
 */
using System;
using System.Collections.Generic;
using IAP;
using ParkingGame.Scoring;
using UnityEngine;
using Performance;


/*			IAP STUFF	*/
public class ShowElementWithCarrerCompleted : MonoBehaviour {

    /*			INSPECTOR	*/
    public IAPItemID itemID;
    public bool stateWithIAP = false;

    public GameMode gameMode;

    public bool xmlControlled = false;

    /*			PRIVATES	*/
    List<ParkingGame.Scoring.LevelScoreData> CurrentModeScoreData;


    /*Dissabled vincents*/
    public Material dissabledMaterial;
    public Material normalMaterial;

    //devices that support performance class levels smaller than this parameter will have their vincents ajusted for performance
    public DevicePerformanceClass performanceClass;


    /*			UNITY CALLBACKS	*/
    protected void Awake() {
        StoreManager.Instance.InAppPurchuaseSuccess += HandleStoreManagerInstanceInAppPurchuaseSuccess;
        DevicePerformance.Instance.PerformanceClassChanged += HandlePerformanceClassChanged;

        if (ApplicationInitialization.IsInitialized) {
            Init();
        }
        else {
            SetState(StoreCheck());
            ApplicationInitialization.InitializedEvent += Init;
        }


    }

    private void HandlePerformanceClassChanged() {
        SetState(StoreCheck());
    }

    protected void OnEnable() {
        SetState(StoreCheck());
    }

    protected void OnDestroy() {
        if (StoreManager.Instance != null) {
            StoreManager.Instance.InAppPurchuaseSuccess -= HandleStoreManagerInstanceInAppPurchuaseSuccess;
        }

        ApplicationInitialization.InitializedEvent -= Init;
        DevicePerformance.Instance.PerformanceClassChanged -= HandlePerformanceClassChanged;
    }

    private void Init() {
        ApplicationInitialization.InitializedEvent -= Init;
        SetState(StoreCheck());
    }

    protected void SetState(bool inAppState) {
        if (inAppState) {
            gameObject.GetComponent<Renderer>().material = normalMaterial;
        } else {
            // Enum values are compared, so a device class equal to or below performanceClass keeps
            // whatever material the renderer already has.
            if (DevicePerformance.Instance.PerformanceClass > performanceClass) {
                gameObject.GetComponent<Renderer>().material = dissabledMaterial;
            }
        }
    }

    protected bool StoreCheck() {
        // Only the scores for Baby difficulty and the Default vehicle decide whether the career is
        // completed.
        CurrentModeScoreData = LevelScoreDataManager.Instance.LoadModeScores(gameMode, GameDifficulty.Baby, VehicleType.Default);

        bool shouldBeActive = true;
        // A single locked level makes shouldBeActive false, while an empty score list counts as
        // completed.
        for (int i = 0; i < CurrentModeScoreData.Count; i++) {
            if (CurrentModeScoreData[i].LevelState == LevelState.Locked) {
                shouldBeActive = false;
            }
        }
        // Because of short-circuit evaluation, the purchase check runs only when some level is
        // still locked.
        return shouldBeActive || StoreManager.Instance.ItemOrDependenciesPurchaseCheck(itemID, xmlControlled);
    }

    private void HandleStoreManagerInstanceInAppPurchuaseSuccess(string purchasedID) {
        // A non-matching purchase falls back to the full check, so a completed career stays
        // enabled.
        bool inAppState = itemID.ToString() == purchasedID;

        if (!inAppState) {
            IAPItemID purchasedIAPItemID = (IAPItemID)Enum.Parse(typeof(IAPItemID), purchasedID);
            inAppState = StoreManager.Instance.ItemDependencyCheck(itemID, purchasedIAPItemID);
        }

        // StoreCheck is evaluated only when the purchase neither matches this item nor unlocks it
        // as a dependency.
        SetState(inAppState || StoreCheck());
    }
}
