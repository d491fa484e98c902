/*
 * Exercises the paid side of the game through the live scene: the in-app shop, the chain of
 * special offers, the subscription, and interstitial and rewarded ads. Purchases go through the
 * windows' buy handlers, TapBuy or SwiftPurchaser, and ads go through Ad.Show. Results are read
 * from the ShopManager balances, the profile data classes and the count of interstitials shown.
 * Several tests save profile data and call SceneFixture.Restart to check what a fresh load keeps.
 * Each test ends by checking that the player loop collected no exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Adunion;
using Example;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.View.UI;
using Swift.Ads;
using Swift.Purchaser;
using SwiftMerger;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The in-app shop, special offers, the subscription and the ads (J16 to J19), from a profile
    /// past the tutorial.
    /// </summary>
    [Collection("Scene")]
    public class MonetisationTests
    {
        // Past the tutorial (the offers show from step 11), with the special offer that pops up at this
        // start left open.
        public MonetisationTests()
        {
            SceneFixture.StartPastTutorial(false);
        }

        [Fact]
        public void TheInappShopListsThePacksAtTheirDefaultPricesAndAGemPackAddsItsGems()
        {
            // The offer left open at start is closed first, so the inapps button reaches the shop.
            Window.HideActiveWindows();
            Window.Get<GamePlayWindow>().InappsButton.onClick.Invoke();
            var shop = Window.Get<InappShopWindowPanel>();
            Assert.True(shop.IsShown);
            // The packs must appear in exactly this order.
            Assert.Equal(new[] { "gems_1", "gems_2", "gems_3", "no_ads" }, shop.Items.Select(item => item.Item.Id));
            // The second pack's real-money label shows its default price text.
            Assert.Equal("$4.99", shop.Items[1].GetComponentInChildren<InappRealPurchaseMethod>().GetComponentInChildren<TextMeshProUGUI>().text);

            var gems = ShopManager.Instance.Gems;
            SceneFixture.TapBuy(shop.Items[1]);
            // Buying gems_2 adds 300 gems.
            Assert.Equal(gems + 300, ShopManager.Instance.Gems);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void NoAdsHidesItsItemAndTheLoadingInterstitial()
        {
            var shop = Window.Get<InappShopWindowPanel>();
            shop.Show();
            SceneFixture.TapBuy(shop.Items.Single(item => item.Item.Id == "no_ads"));
            shop.Hide();
            // Showing the shop again refreshes its items, so the bought no_ads item is now hidden.
            shop.Show();
            Assert.False(shop.Items.Single(item => item.Item.Id == "no_ads").gameObject.activeSelf);

            // The counter is read before the restart. An unchanged count afterwards means no
            // interstitial showed on leaving the loading screen.
            var interstitials = Adunion4Unity.InterstitialsShown;
            SceneFixture.Restart();
            Assert.True(AdsData.Data.adsDisabled);
            Assert.Equal(interstitials, Adunion4Unity.InterstitialsShown);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void TheSpecialOfferPopsAtStartAndGivesItsRewardsKeepingTheBoxesBeyondTheFreeSlotsThenTheEntryOpensTheNext()
        {
            var window = Window.Get<SpecialOfferWindow>();
            Assert.True(window.IsShown);
            Assert.Equal("special_offer_1", window.GetEnbledOffer());
            var level1 = AircraftConfigManager.Instance.GetByLevel(1);
            // Level-1 aircraft fill all but one free slot, so the offer's rewards overflow the
            // board.
            AircraftController.Instance.AddAircraftToEmptySlot(level1, false, null, MergeController.Instance.GetFreeSlotAmount() - 1);
            var gold = ShopManager.Instance.Gold;
            var gems = ShopManager.Instance.Gems;

            window.OnBuyClick();
            Assert.False(window.IsShown);
            Assert.True(GlobalData.IsOfferPurchased("special_offer_1"));
            Assert.Equal(gems + 50, ShopManager.Instance.Gems);
            Assert.Equal(gold + 1000, ShopManager.Instance.Gold);
            // The offer raises no upgrade level.
            Assert.All(UpgradeConfigManager.Instance.Items, upgrade => Assert.Equal(0, UpgradeData.GetUpgradeData(upgrade).Level));
            Assert.Equal(0.1f, GlobalData.Data.ExtraSale);
            // The offer's boxes fill the last free slot with one boxed aircraft, and the one left
            // over is kept in NotClaimedBoxes.
            Assert.Equal(0, MergeController.Instance.GetFreeSlotAmount());
            Assert.Single(AircraftController.Instance.Aircrafts, aircraft => aircraft.BoxIsActive());
            Assert.Equal(1, GlobalData.Data.NotClaimedBoxes);

            // The entry then opens the next offer, its discount printed as the game shows it.
            PlayerLoop.RunFor(1.5f);
            // Clicks the special-offer entry button after the 1.5 seconds above.
            SpecialOfferController.Instance.GetComponent<Button>().onClick.Invoke();
            Assert.True(window.IsShown);
            Assert.Equal("special_offer_2", window.GetEnbledOffer());
            Assert.Equal("-15%", window.GetComponentsInChildren<TextMeshProUGUI>().Single(text => text.name == "discounteImageText").text);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void TheOfferPopsWhenGoldFallsBelowTheCheapestAircraftOnceADay()
        {
            var window = Window.Get<SpecialOfferWindow>();
            window.Hide();
            // The last pop-up two days back keeps the once-a-day limit from blocking it.
            GlobalData.Data.LastSpecialOfferPopUpTIme = DateTime.Now.AddDays(-2).ToString();
            ShopManager.Instance.Gold = 0;
            Assert.True(window.IsShown);

            window.Hide();
            // Raising gold and dropping it again on the same day must not pop the offer a second
            // time.
            ShopManager.Instance.Gold = 1000000;
            ShopManager.Instance.Gold = 0;
            Assert.False(window.IsShown);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void TheOfferIsHiddenOnceOffers2And3AreBought()
        {
            // Buying offer 2 alone leaves the entry shown, and buying offer 3 as well hides it.
            // Each purchase is followed by 1.5 seconds of frames.
            SwiftPurchaser.Instance.BuyProduct(SwiftPurchaser.Get("special_offer_2"));
            PlayerLoop.RunFor(1.5f);
            Assert.True(SpecialOfferController.Instance.gameObject.activeSelf);

            SwiftPurchaser.Instance.BuyProduct(SwiftPurchaser.Get("special_offer_3"));
            PlayerLoop.RunFor(1.5f);
            Assert.False(SpecialOfferController.Instance.gameObject.activeSelf);
            Window.HideActiveWindows();
            Window.Get<InappShopWindowPanel>().Show();
            Assert.False(Scene.Find<InappShopOffer>().gameObject.activeSelf);

            // The remembered pop-up ID is cleared and saved, so the window still staying closed
            // after the restart comes from the bought offers.
            GlobalData.Data.LastSpecialOfferPopUpID = null;
            GlobalData.Save();
            SceneFixture.Restart();
            // One frame after the restart gives the start-up pop-up a chance to run.
            PlayerLoop.Frame();
            Assert.False(Window.Get<SpecialOfferWindow>().IsShown);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void TheSubscriptionLastsThreeDaysAndGivesItsGemsAndDiscount()
        {
            var level1 = AircraftConfigManager.Instance.GetByLevel(1);
            var price = AircraftData.GetCurrentGoldPrice(level1);
            var gems = ShopManager.Instance.Gems;

            Window.Get<SubscriptionWindow>().OnBuyClick();
            Assert.True(GlobalData.IsSubscribed());
            // The end time must fall within the minute before three days from now.
            Assert.InRange(DateTime.Parse(GlobalData.Data.SubscriptionEndTime), DateTime.Now.AddDays(3).AddMinutes(-1), DateTime.Now.AddDays(3));
            Assert.Equal(gems + 20, ShopManager.Instance.Gems);
            // The level-1 price drops by a tenth. Integer division means, for example, 1005 * 9 /
            // 10 = 904.
            Assert.Equal(price * 9 / 10, AircraftData.GetCurrentGoldPrice(level1));
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void TheSubscriptionGemsComeOnceADay()
        {
            Window.Get<SubscriptionWindow>().OnBuyClick();
            var gems = ShopManager.Instance.Gems;
            // A second buy while subscribed, followed by a same-day restart, adds no gems.
            Window.Get<SubscriptionWindow>().OnBuyClick();
            SceneFixture.Restart();
            Assert.Equal(gems, ShopManager.Instance.Gems);

            // Moving the last subscription login a day back and saving it makes the next restart
            // pay the 20 gems.
            DailyLoginData.Data.LastLoginSubscriptionDate = DateTime.Now.AddDays(-1).ToString();
            DailyLoginData.Save();
            SceneFixture.Restart();
            Assert.Equal(gems + 20, ShopManager.Instance.Gems);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void TheSubscriptionRewardWaitsForTheRewardOnScreen()
        {
            Window.Get<SpecialOfferWindow>().Hide();
            var reward = Window.Get<DailyRewardWindow>();
            var desc = reward.GetComponentsInChildren<TMP_Text>(true).Single(text => text.name == "desc");
            var images = reward.GetComponentsInChildren<Image>(true).Length;
            // Pressing D and calling CheckReward bring up the day's reward. Its text is kept to
            // show the subscription purchase does not replace it.
            SceneFixture.Press(KeyCode.D);
            Window.Get<DailyLoginWindowPanel>().CheckReward();
            var daily = desc.text;

            // Bought while the day's reward is on screen: it follows once the claim window closes,
            // then the streak reward.
            Window.Get<SubscriptionWindow>().OnBuyClick();
            Assert.Equal(daily, desc.text);
            reward.Hide();
            // The 0.2 seconds let the hide finish before the window state is checked.
            PlayerLoop.RunFor(0.2f);
            Assert.False(reward.IsShown);
            Window.Get<DailyLoginWindowPanel>().Hide();
            // Closing the daily login panel shows the waiting subscription reward, and after it
            // the "1 gems" streak reward.
            Assert.True(reward.IsShown);
            Assert.Equal("20 gems", desc.text);
            reward.Hide();
            PlayerLoop.RunFor(0.2f);
            Assert.Equal("1 gems", desc.text);
            reward.Hide();
            PlayerLoop.Run(2);
            // The same Image count as before shows that the reward showings left no extra images
            // behind.
            Assert.Equal(images, reward.GetComponentsInChildren<Image>(true).Length);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        /// <summary>
        /// With neither flag set, seven shop closes give three interstitials: one on leaving the
        /// loading screen and one each on the third and sixth close. Removed ads or a subscription
        /// give none.
        /// </summary>
        [Theory]
        [InlineData(false, false, 3)]
        [InlineData(true, false, 0)]
        [InlineData(false, true, 0)]
        public void AnInterstitialShowsOnLeavingTheLoadingAndEveryThirdShopCloseUnlessAdsAreRemovedOrSubscribed(bool adsRemoved, bool subscribed, int expected)
        {
            AdsData.Data.adsDisabled = adsRemoved;
            AdsData.Save();
            // A null end time leaves the profile unsubscribed.
            GlobalData.Data.SubscriptionEndTime = subscribed ? DateTime.Now.AddDays(1).ToString() : null;
            GlobalData.Save();
            var interstitials = Adunion4Unity.InterstitialsShown;

            SceneFixture.Restart();
            Window.HideActiveWindows();
            for (int i = 0; i < 7; i++)
            {
                Window.Get<GamePlayWindow>().OnShopClick();
                Window.Get<UpgradesWindow>().Hide();
            }

            Assert.Equal(expected, Adunion4Unity.InterstitialsShown - interstitials);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void AnInterstitialCallsBackAndNoAdPlaysOnceDisabled()
        {
            var results = new List<bool>();
            var interstitials = Adunion4Unity.InterstitialsShown;
            // Only this first call shows an interstitial and reports true. After ads are disabled
            // the interstitial reports false, and after DisableRew the rewarded ad reports false
            // too.
            Ad.Show(AdType.Interstitial, AdPlaces.Interstitial, results.Add);
            AdsData.Data.adsDisabled = true;
            Ad.Show(AdType.Interstitial, AdPlaces.Interstitial, results.Add);
            Ad.DisableRew();
            Ad.Show(AdType.Rewarded, AdPlaces.Timewarp, results.Add);
            // The callbacks are collected only after the player loop has run.
            PlayerLoop.Run(2);
            Assert.Equal(new[] { true, false, false }, results);
            Assert.Equal(interstitials + 1, Adunion4Unity.InterstitialsShown);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        // The finished videos' rewards are in the tests of their windows.
        [Theory]
        [InlineData(AdPlaces.Timewarp)]
        [InlineData(AdPlaces.FreePlaneUpgrade)]
        [InlineData(AdPlaces.DamageBooster)]
        [InlineData(AdPlaces.TimeBooster)]
        [InlineData(AdPlaces.FreePlane)]
        public void ASkippedRewardedAdRewardsNothing(AdPlaces place)
        {
            Window.HideActiveWindows();
            // Each case sets the action that watches the ad and a function that reads the reward
            // as a boxed value.
            Func<object> reward;
            Action watch;
            object unrewarded = null;
            switch (place)
            {
                case AdPlaces.Timewarp:
                    var offline = Window.Get<OfflineEarningsWindow>();
                    offline.Show(100, 500);
                    watch = offline.OnDoubleForAdClick;
                    reward = () => ShopManager.Instance.Gold;
                    break;
                case AdPlaces.FreePlaneUpgrade:
                    var freeUpgrade = Window.Get<FreeUpgradeWindow>();
                    freeUpgrade.Show(AircraftConfigManager.Instance.GetByLevel(1), AircraftConfigManager.Instance.GetByLevel(3));
                    watch = freeUpgrade.OnUpgradeForAdClick;
                    // The upgraded aircraft exists only after the window is hidden, so reward()
                    // cannot be read before watching. The unrewarded level 1 is set here instead.
                    unrewarded = 1;
                    reward = () =>
                    {
                        freeUpgrade.Hide();
                        // Hiding places the aircraft. Single requires exactly one on the board.
                        return AircraftController.Instance.Aircrafts.Single().Level;
                    };
                    break;
                case AdPlaces.DamageBooster:
                    var damageBooster = Window.Get<DamageBoosterWindow>();
                    damageBooster.Show();
                    watch = damageBooster.OnBuyForAdClick;
                    // True once the damage booster is running.
                    reward = () => DamageBoosterManager.Instance.CurrentTime > 0;
                    break;
                case AdPlaces.TimeBooster:
                    var booster = Window.Get<BoosterWindow>();
                    booster.Show(BoosterConfigManager.Instance.Items[0]);
                    watch = booster.OnActivationClick;
                    reward = () => BoosterData.Data.ActiveBoosters.Count;
                    break;
                default:
                    ShopData.Data.HighestAircraftLevel = 2;
                    ShopData.Data.LastAircraftForAdWatchTime = DateTime.Now.AddDays(-1).ToString();
                    ShopData.Data.LastFreeUpgradeTime = DateTime.Now.ToString();
                    Window.Get<GamePlayWindow>().OnShopClick();
                    var item = Window.Get<UpgradesWindow>().AircraftShopWindowPanel.Items
                        .Single(shopItem => shopItem.GetComponentInChildren<AdPurchaseMethod>() != null);
                    watch = () => SceneFixture.TapBuy(item);
                    reward = () => AircraftController.Instance.Aircrafts.Count;
                    break;
            }

            // Every case except the free upgrade reads its baseline before the ad. Both sides are
            // boxed, so Assert.Equal compares them as objects.
            unrewarded = unrewarded ?? reward();
            // The next video reports itself skipped, so no reward should follow.
            Adunion4Unity.NextVideoSkipped = true;
            watch();
            // Lets the skipped ad's callback run before the reward is read again.
            PlayerLoop.Run(3);
            Assert.Equal(unrewarded, reward());
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }
}
