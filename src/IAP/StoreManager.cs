using System;
using System.Collections.Generic;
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

        /// <summary>
        /// The items that include another: owning one of them owns the item too. Deluxe includes the
        /// three mode packs (with deluxe owned the game offers no mode pack).
        /// </summary>
        private static readonly Dictionary<IAPItemID, IAPItemID[]> dependencies = new Dictionary<IAPItemID, IAPItemID[]>
        {
            { IAPItemID.iap_level_Kids, new[] { IAPItemID.iap_deluxe } },
            { IAPItemID.iap_level_Fun, new[] { IAPItemID.iap_deluxe } },
            { IAPItemID.iap_level_Baby, new[] { IAPItemID.iap_deluxe } }
        };

        /// <summary>
        /// The items the game uses up: a purchase is used once, then the item can be bought again.
        /// </summary>
        private static readonly IAPItemID[] consumables = { IAPItemID.iap_skip_level };

        private const string GameItemKeyPrefix = "GameItem_";

        /// <summary>
        /// The in-game currency price of an item is a remote-config value under this name after the
        /// item's id; an item without one is sold only through the store.
        /// </summary>
        private const string CurrencyPriceKeySuffix = "_CURRENCY_PRICE";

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

        public bool ItemOrDependenciesPurchaseCheck(IAPItemID itemID)
        {
            return ItemOrDependenciesPurchaseCheck(itemID, false);
        }

        /// <summary>
        /// The item is owned, or an item that includes it is. An xmlControlled element also takes the
        /// item as owned when the plug-in's (XML) config unlocks it.
        /// </summary>
        public bool ItemOrDependenciesPurchaseCheck(IAPItemID itemID, bool xmlControlled)
        {
            if (ItemPurchuaseCheck(itemID))
                return true;
            if (xmlControlled && !PluginManager.IsInappLock(itemID.ToString()))
                return true;
            IAPItemID[] includingItems;
            if (dependencies.TryGetValue(itemID, out includingItems))
            {
                foreach (IAPItemID includingItem in includingItems)
                {
                    if (ItemPurchuaseCheck(includingItem))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The same check by the item's id; a name that is no item is not owned.
        /// </summary>
        public bool ItemOrDependenciesPurchaseCheck(string itemName)
        {
            IAPItemID itemID;
            return Enum.TryParse(itemName, out itemID) && ItemOrDependenciesPurchaseCheck(itemID);
        }

        /// <summary>
        /// Whether owning purchasedItemID owns itemID through it.
        /// </summary>
        public bool ItemDependencyCheck(IAPItemID itemID, IAPItemID purchasedItemID)
        {
            IAPItemID[] includingItems;
            return dependencies.TryGetValue(itemID, out includingItems) && Array.IndexOf(includingItems, purchasedItemID) >= 0;
        }

        /// <summary>
        /// Uses up one bought consumable: the store consumes the purchase. A consumable not owned is
        /// not used; an item that is no consumable is never used up.
        /// </summary>
        public void UseConsumableItem(IAPItemID itemID)
        {
            if (Array.IndexOf(consumables, itemID) < 0)
            {
                Debug.LogWarning("StoreManager: " + itemID + " is not a consumable");
                return;
            }
            if (ItemPurchuaseCheck(itemID))
            {
                StoreBilling.Consume(itemID.ToString());
            }
        }

        /// <summary>
        /// Takes one of the game item from the player's saved items; with none left nothing is used.
        /// </summary>
        public void UseGameItem(GameItemID itemID)
        {
            string key = GameItemKeyPrefix + itemID;
            int count = PlayerPrefs.GetInt(key);
            if (count > 0)
            {
                PlayerPrefs.SetInt(key, count - 1);
            }
            else
            {
                Debug.LogWarning("StoreManager: no game item " + itemID + " left");
            }
        }

        /// <summary>
        /// Whether the item has an in-game currency price, so it can be bought in the currency menu.
        /// </summary>
        public bool CanPurchaseWithCurrency(IAPItemID itemID)
        {
            int price;
            return int.TryParse(PluginManagerUtil.GetRemoteParameter(itemID + CurrencyPriceKeySuffix), out price) && price > 0;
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
