using System;
using UnityEngine;
using ParkingGame.Scoring;

namespace IAP
{
    /// <summary>
    /// Decides what the player owns and asks the store's billing for purchases. Success and failure
    /// of a purchase are raised with the product id.
    /// </summary>
    public class StoreManager
    {
        private static StoreManager instance;

        public static StoreManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new StoreManager();
                }
                return instance;
            }
        }

        public event Action<string> InAppPurchuaseSuccess;
        public event Action<string> InAppPurchuaseFail;

        public bool IsInitialized { get; private set; }

        public void InitInApps()
        {
            IsInitialized = true;
            foreach (IAPItemID itemID in Enum.GetValues(typeof(IAPItemID)))
            {
                if (ItemPurchuaseCheck(itemID))
                {
                    Debug.Log("StoreManager: owned " + itemID);
                }
            }
        }

        public bool ItemPurchuaseCheck(IAPItemID itemID)
        {
            return StoreBilling.IsPurchased(itemID.ToString());
        }

        /// <summary>
        /// Buys the item through the store. An item already owned is not bought again; its success is
        /// raised only when informIfAlreadyPurchased is set.
        /// </summary>
        public void TryPurchuase(IAPItemID itemID, bool informIfAlreadyPurchased = false)
        {
            string productId = itemID.ToString();
            if (ItemPurchuaseCheck(itemID))
            {
                if (informIfAlreadyPurchased)
                {
                    OnInAppPurchuaseSuccess(productId);
                }
                return;
            }
            if (StoreBilling.RequestPurchase(productId))
            {
                OnInAppPurchuaseSuccess(productId);
            }
            else
            {
                OnInAppPurchuaseFail(productId);
            }
        }

        /// <summary>
        /// The stars earned so far on the levels of a mode and difficulty with a vehicle type, from the
        /// saved scores.
        /// </summary>
        public int GetCurrentStarCount(GameMode gameMode, GameDifficulty gameDifficulty, VehicleType vehicleType)
        {
            int starCount = 0;
            foreach (LevelScoreData levelScore in LevelScoreDataManager.Instance.LoadModeScores(gameMode, gameDifficulty, vehicleType))
            {
                starCount += levelScore.StarCount;
            }
            return starCount;
        }

        private void OnInAppPurchuaseSuccess(string productId)
        {
            if (InAppPurchuaseSuccess != null)
                InAppPurchuaseSuccess(productId);
        }

        private void OnInAppPurchuaseFail(string productId)
        {
            if (InAppPurchuaseFail != null)
                InAppPurchuaseFail(productId);
        }
    }
}
