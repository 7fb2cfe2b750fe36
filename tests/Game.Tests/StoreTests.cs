/*
 * Tests the in-app purchase store together with the code gated on it. Purchases only exist once a
 * test calls StoreBilling.MarkPurchased; until then the store answers every purchase as unpaid.
 * Shown elements, shop buttons, conditions and use-commands are built through Host.Build and
 * pressed through Press, and their reactions are checked. The SDK bridge is driven by raw reply
 * strings, and the native calls it makes are read back from AndroidJavaClass.Calls. The last test
 * fills each music-streaming ad network's config URL from the consent and location settings.
 */
using System.Collections.Generic;
using System.Linq;
using IAP;
using UnityEngine;
using WelrozaMusicStreaming;
using WelrozaMusicStreaming.Enums;
using WelrozaMusicStreaming.Serializables;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The store (the billing stand-in answers unpaid; only the test marks a purchase), the elements
    /// and buttons gated on it, the SDK bridge's ad flows and the music-streaming ad networks.
    /// </summary>
    public class StoreTests : HostTest
    {
        private static bool Owned(IAPItemID itemID)
        {
            // An item counts as owned when it or an item that includes it has been bought. Buying
            // deluxe, for example, makes the Kids pack owned.
            return StoreManager.Instance.ItemOrDependenciesPurchaseCheck(itemID);
        }

        /// <summary>A button whose command (and condition) are set up before it wakes.</summary>
        private static GameObject NewButton(System.Action<GameObject> setUp)
        {
            GameObject go = null;
            Host.Build(() =>
            {
                // Building inside Host.Build lets setUp add the command and condition before the
                // button's components wake.
                go = new GameObject("Button", typeof(BoxCollider), typeof(ObserverCollider), typeof(Button));
                setUp(go);
            });
            return go;
        }

        private static void Press(GameObject button)
        {
            // A full press is button-down followed by button-up, then one frame so the command can
            // act.
            button.GetComponent<Button>().OnButtonDown();
            button.GetComponent<Button>().OnButtonUp();
            Host.Frame();
        }

        [Fact]
        public void GatedElementsShowOnceTheTestMarksTheItemBoughtAndTheSdkReplyBuysIt()
        {
            BootToMenu();
            Material disabled = new Material((Shader)null);
            ShowElementWithIAP element = null;
            ShopButtonStateChangeWithIAP shopButton = null;
            Host.Build(() =>
            {
                element = new GameObject("KidsBadge").AddComponent<ShowElementWithIAP>();
                element.itemID = IAPItemID.iap_level_Kids;
                element.stateWithIAP = true;
                GameObject go = new GameObject("KidsShopButton", typeof(BoxCollider), typeof(MeshRenderer));
                shopButton = go.AddComponent<ShopButtonStateChangeWithIAP>();
                shopButton.itemID = IAPItemID.iap_level_Kids;
                shopButton.stateWithIAP = true;
                shopButton.materialDisabled = disabled;
                // An empty renderer array, so only the object's own MeshRenderer is expected to
                // take the disabled material.
                shopButton.renderers = new Renderer[0];
            });
            Host.Frame();
            Assert.False(element.gameObject.activeSelf);
            Assert.False(shopButton.GetComponent<Collider>().enabled);
            // Without the item, the element is hidden, the shop button's collider is off and its
            // renderer shows the disabled material.
            Assert.Same(disabled, shopButton.GetComponent<Renderer>().sharedMaterial);

            // The SDK's reply "58" buys deluxe; the store answers unpaid.
            List<string> failed = new List<string>();
            System.Action<string> onFail = failed.Add;
            StoreManager.Instance.InAppPurchuaseFail += onFail;
            UnityCallSDK.Instance.SDKCallU3D("58|0");
            StoreManager.Instance.InAppPurchuaseFail -= onFail;
            // With nothing bought, the reply raises the purchase-fail event with the deluxe item's
            // name.
            Assert.Equal(new[] { "iap_deluxe" }, failed);
            Assert.False(element.gameObject.activeSelf);

            // Deluxe includes the Kids pack: once it is bought, the reply reports it and both follow.
            StoreBilling.MarkPurchased("iap_deluxe");
            UnityCallSDK.Instance.SDKCallU3D("58|0");
            // The same reply after the purchase mark shows the Kids element and re-enables the
            // shop button's collider.
            Assert.True(element.gameObject.activeSelf);
            Assert.True(shopButton.GetComponent<Collider>().enabled);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AnIAPConditionHoldsItsButtonsPressUntilTheItemIsBought()
        {
            Host.Build(() =>
            {
                GameObject manager = new GameObject("MenuManager", typeof(MenuManager));
                new GameObject("Levels", typeof(MenuWindow)).transform.SetParent(manager.transform, false);
                new GameObject("CurrencyMenu", typeof(MenuWindow), typeof(CurrencyIAPMenu)).transform.SetParent(manager.transform, false);
            });
            GameObject button = NewButton(go =>
            {
                go.AddComponent<IAPCondition>().itemID = IAPItemID.iap_level_all;
                go.AddComponent<OpenMenuCommand>().menuName = "Levels";
            });
            IAPCondition condition = button.GetComponent<IAPCondition>();

            Assert.False(condition.IsFullfiled());
            Press(button);
            // The unbought item stops the press, so OpenMenuCommand opens nothing.
            Assert.Null(MenuManager.Instance.CurrentMenu);

            // An item with a currency price is offered in the currency menu instead.
            PluginManagerUtil.RemoteParameters["iap_level_all_CURRENCY_PRICE"] = "500";
            Press(button);
            Assert.Equal("CurrencyMenu", MenuManager.Instance.CurrentMenu.name);
            Assert.Equal(IAPItemID.iap_level_all, CurrencyIAPMenu.Instance.ItemID);
            MenuManager.Instance.GoBack(false);

            StoreBilling.MarkPurchased("iap_level_all");
            Assert.True(condition.IsFullfiled());
            Press(button);
            Assert.Equal("Levels", MenuManager.Instance.CurrentMenu.name);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void UseCommandsUseUpAConsumableAndAGameItem()
        {
            GameObject consumable = NewButton(go => go.AddComponent<UseConsumableIAPCommand>().itemID = IAPItemID.iap_skip_level);
            StoreBilling.MarkPurchased("iap_skip_level");
            Press(consumable);
            // Using the consumable removes its purchase.
            Assert.False(StoreManager.Instance.ItemPurchuaseCheck(IAPItemID.iap_skip_level));

            // PlayerPrefs holds a count of 1 under GameItem_0, the key the default
            // UseGameItemCommand uses here. Two presses leave 0, so the count does not go below
            // zero.
            PlayerPrefs.SetInt("GameItem_0", 1);
            GameObject gameItem = NewButton(go => go.AddComponent<UseGameItemCommand>());
            Press(gameItem);
            Press(gameItem);
            Assert.Equal(0, PlayerPrefs.GetInt("GameItem_0"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void OwnershipRules()
        {
            // At the start no item is owned, with the extra argument set to true.
            Assert.All(System.Enum.GetValues(typeof(IAPItemID)).Cast<IAPItemID>(), item => Assert.False(StoreManager.Instance.ItemOrDependenciesPurchaseCheck(item, true)));

            // Deluxe includes the mode packs, not the other way round, and not the other items.
            StoreBilling.MarkPurchased("iap_level_Fun");
            Assert.False(Owned(IAPItemID.iap_deluxe));
            StoreBilling.MarkPurchased("iap_deluxe");
            Assert.True(Owned(IAPItemID.iap_level_Baby));
            Assert.False(Owned(IAPItemID.iap_level_all));
            // The argument order is the item first, then the item that includes it: Kids is
            // included in deluxe, not deluxe in Kids.
            Assert.True(StoreManager.Instance.ItemDependencyCheck(IAPItemID.iap_level_Kids, IAPItemID.iap_deluxe));
            Assert.False(StoreManager.Instance.ItemDependencyCheck(IAPItemID.iap_deluxe, IAPItemID.iap_level_Kids));

            // By name: LevelSettingsModifierManager asks for "iap_more_time".
            Assert.False(StoreManager.Instance.ItemOrDependenciesPurchaseCheck("iap_more_time"));
            StoreBilling.MarkPurchased("iap_more_time");
            Assert.True(StoreManager.Instance.ItemOrDependenciesPurchaseCheck("iap_more_time"));
            // A name that matches no item is simply not owned.
            Assert.False(StoreManager.Instance.ItemOrDependenciesPurchaseCheck("no_such_item"));

            // Only a consumable is used up.
            StoreManager.Instance.UseConsumableItem(IAPItemID.iap_deluxe);
            Assert.True(Owned(IAPItemID.iap_deluxe));
        }

        [Fact]
        public void RewardGatesWaitForThePluginsReplyAndTheLoadingAdGoesOnWhenNoneIsAvailable()
        {
            bool rewarded = false;
            // The reward callback runs only after the plug-in's reply, not when the request is
            // made.
            UnityCallSDK.Instance.sjdh(() => rewarded = true);
            Assert.False(rewarded);
            Assert.Equal("暂无广告", jishiqi.Instance.Message);
            // The message is shown for showTime seconds. Running showTime / Host.Step frames plus
            // one clears it.
            Host.Frames((int)(jishiqi.Instance.showTime / Host.Step) + 1);
            Assert.Null(jishiqi.Instance.Message);

            UnityCallSDK.Instance.SDKCallU3D("52|0");
            Assert.True(rewarded);

            bool loaded = false;
            // With no ad available, the loading callback runs at once, and no native call with
            // that code is made.
            UnityCallSDK.Instance.Loading(() => loaded = true);
            Assert.True(loaded);
            Assert.DoesNotContain(AndroidJavaClass.Calls, call => call.Contains("U3dCallIOS(113"));
        }

        [Fact]
        public void TheBannerIsQueriedAndTheInterstitialComesEveryIntervalTheSdkAsks()
        {
            // The SDK's "djs" switch turns the banner on: it is asked for, and none is shown.
            PlayerPrefs.SetInt("djs", 1);
            BootToMenu();
            Assert.Contains(AndroidJavaClass.Calls, call => call.Contains("U3dCallIOSBackString(126"));
            // Only the back-string variant of the call is made: the banner is queried, never
            // shown.
            Assert.DoesNotContain(AndroidJavaClass.Calls, call => call.Contains("U3dCallIOS(126"));
            PlayerPrefs.SetInt("djs", 0);

            System.Func<int> queries = () => AndroidJavaClass.Calls.Count(call => call.Contains("getAndRe(106"));
            // The first interstitial query comes within 2600 frames, and not before 50 s of game
            // time.
            Assert.True(Host.RunUntil(() => queries() == 1, 2600));
            Assert.True(Time.time >= 50f);
            // The state reply turns the interstitial on with a 30 s interval. The bridge then
            // makes the interstitial call and sets iss.
            UnityCallSDK.Instance.ThreadGetState("{\"id\":\"106\",\"state\":\"1\",\"timeInterval\":\"30\"}");
            Assert.Contains("com.obritra.sdk.U3dPlugin.U3dCallIOS(106,strNull,strNull)", AndroidJavaClass.Calls);
            Assert.True(UnityCallSDK.Instance.iss);

            // The next one is asked for only after the SDK reports this one closed.
            Host.Frames(2000);
            // While iss is set, 2000 frames pass without a new query.
            Assert.Equal(1, queries());
            UnityCallSDK.Instance.SDKCallU3D("106|0");
            Assert.False(UnityCallSDK.Instance.iss);
            // Once the close reply clears iss, the next query lands between 1480 and 1520 frames
            // later, bracketing the 30 s interval from the state reply.
            Assert.False(Host.RunUntil(() => queries() == 2, 1480));
            Assert.True(Host.RunUntil(() => queries() == 2, 40));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void EachAdNetworkFillsItsConfigUrlWithConsentAndLocation()
        {
            // Sets the settings every network reads: GDPR in effect with consent and a consent
            // string, ad tracking off, and a German geolocation.
            VSettings.GDPRInEffect = true;
            VSettings.GDPRConsent = true;
            VSettings.GDPRConsentString = "CONSENT";
            VSettings.IsAdTrackingEnabled = false;
            VSettings.UseGeolocation = true;
            VSettings.GeoLocation = new GeoLocationRoot { query = "ip0", countryCode = "DE", zip = "10115", timezone = "Europe/Berlin", lat = 52.5f, lon = 13.25f };
            // Builds a config holding one preroll URL and one midroll URL. GetRequestUrl picks
            // between them by AdType.
            System.Func<string, string, List<Urls>> urls = (preroll, midroll) => new List<Urls>
            {
                new Urls { type = "preroll", url = preroll },
                new Urls { type = "midroll", url = midroll }
            };

            InstreamaticNetwork instreamatic = new InstreamaticNetwork(new Instreamatic { urls = urls("pre?g=<<<GDPR_BOOL>>>&i=<<<GDPR_INT>>>&s=<<<GDPR_STRING>>>", "mid?i=<<<GDPR_INT>>>") });
            // Placeholders are replaced in place: the bool placeholder gets true, the int
            // placeholder gets 1, the string placeholder gets the consent string.
            Assert.Equal("pre?g=true&i=1&s=CONSENT", instreamatic.GetRequestUrl(AdType.Preroll));
            Assert.Equal("mid?i=1", instreamatic.GetRequestUrl(AdType.Midroll));

            TritonDigitalNetwork triton = new TritonDigitalNetwork(new TritonDigital { urls = urls("pre?a=1", "mid?a=2") });
            // The second network appends country, postal code, agent-os and the GDPR pair to
            // whichever URL it uses.
            Assert.Equal("pre?a=1&country=DE&postalcode=10115&agent-os=android&gdpr=1&gdpr_consent=CONSENT", triton.GetRequestUrl(AdType.Preroll));
            Assert.Equal("mid?a=2&country=DE&postalcode=10115&agent-os=android&gdpr=1&gdpr_consent=CONSENT", triton.GetRequestUrl(AdType.Midroll));

            TargetSpotNetwork targetSpot = new TargetSpotNetwork(new TargetSpot { urls = urls("pre?cb=<<<CACHEBUSTER>>>", "mid?cb=<<<CACHEBUSTER>>>") });
            string preroll = targetSpot.GetRequestUrl(AdType.Preroll);
            // The cache-buster becomes a decimal number, so only its form is matched. The IP comes
            // from the location's query field, and lat and lon are written as given.
            Assert.Matches("^pre\\?cb=[0-9]+&ip=ip0&lat=52.5&lon=13.25&gdpr=1&gdpr_consent=CONSENT$", preroll);
            Assert.StartsWith("mid?cb=", targetSpot.GetRequestUrl(AdType.Midroll));

            // Outside Europe nothing of GDPR is sent; a US user's zip is.
            VSettings.GeoLocation = new GeoLocationRoot { query = "ip1", countryCode = "US", zip = "10001", timezone = "America/New_York" };
            // The US location leaves out both GDPR parameters and appends the zip. An unset lat
            // and lon are written as 0.
            Assert.Matches("^pre\\?cb=[0-9]+&ip=ip1&lat=0&lon=0&zip=10001$", new TargetSpotNetwork(new TargetSpot { urls = urls("pre?cb=<<<CACHEBUSTER>>>", "mid") }).GetRequestUrl(AdType.Preroll));
        }
    }
}
