/*
 * Checks the economy screens end to end: upgrades, timewarps, offline earnings, daily login, the
 * damage booster and booster drops. Each test starts past the tutorial, drives windows through
 * their button handlers or TapBuy, and compares gold and gems before and after. Dps is the level-1
 * aircraft's rate after upgrades and boosters, which the earnings checks multiply by seconds.
 * SceneFixture.Restart, optionally with a callback that edits the saved profile first, shows what
 * survives saving and reloading.
 */
using System;
using System.Linq;
using System.Numerics;
using Example;
using GalaxyMerge.Behaviours;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Model;
using GalaxyMerge.Profile;
using GalaxyMerge.UI;
using GalaxyMerge.View.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.SceneFixture;

namespace Tests
{
    [Collection("Scene")]
    public class EconomyTests
    {
        public EconomyTests()
        {
            StartPastTutorial();
        }

        private static GlobalConfig Global => GlobalConfigManager.Main;

        private static AircraftConfig Level1 => Level(1);

        /// <summary>
        /// Passes level 1's base DPS through GetDPS, so the value reflects the damage upgrade and
        /// booster at the moment it is read.
        /// </summary>
        private static BigInteger Dps => AircraftBehaviour.GetDPS(Level1.DPS.GetValue());

        private static string Text(Component item, string name)
        {
            // Searches inactive children too and requires exactly one text with that name.
            return item.GetComponentsInChildren<TextMeshProUGUI>(true).Single(text => text.name == name).text;
        }

        [Fact]
        public void AnUpgradeIsBoughtLevelByLevelForItsPriceUpToMaxLevelAndItsDiscountLowersTheAircraftPrice()
        {
            Window.Get<GamePlayWindow>().OnUpgradesClick();
            var upgrades = Window.Get<UpgradesWindow>();
            Assert.True(upgrades.IsShown && upgrades.UpgradeShopWindowPanel.gameObject.activeInHierarchy);
            var items = upgrades.UpgradeShopWindowPanel.Items;
            var item = items.Single(shopItem => shopItem.Item.UpgradeType == UpgradeType.AircraftGoldDiscount);
            var config = item.Item;
            var bought = 0;
            item.OnItemBought += () => bought++;
            var aircraftPrice = AircraftData.GetCurrentGoldPrice(Level1);
            // The saved level runs one below the shown count: -1 shows "0/10", 0 shows "1/10"; the
            // first price, 1000, prints as 1K.
            Assert.Equal("0/10", Text(item, "levelText"));
            Assert.Equal("1K", Text(item, "PriceText"));

            // 999 is one short of the first price, so the tap changes nothing.
            ShopManager.Instance.Gold = 999;
            TapBuy(item);
            Assert.Equal(-1, UpgradeData.GetUpgradeData(config).Level);

            ShopManager.Instance.Gold = 1000;
            // The captured log is expected to report the purchase as SendEventBuyUpgrade.
            var log = SceneFixture.Log(() => TapBuy(item));
            Assert.Equal(BigInteger.Zero, ShopManager.Instance.Gold);
            Assert.Equal(0, UpgradeData.GetUpgradeData(config).Level);
            Assert.Equal(1, bought);
            Assert.Contains("SendEventBuyUpgrade", log);
            Assert.Equal("1/10", Text(item, "levelText"));
            Assert.Equal("3K", Text(item, "PriceText"));
            // Level 0 takes the fraction Multipliers[0] off the level-1 price, and the shop's
            // suggested-price label shows the new price.
            Assert.Equal(aircraftPrice - aircraftPrice.MultiplyByFloat(config.Multipliers[0]), AircraftData.GetCurrentGoldPrice(Level1));
            Assert.Equal(AircraftData.GetCurrentGoldPrice(Level1).ToPrettyString(), Scene.Find<ShopManager>()
                .GetComponentsInChildren<TextMeshPro>(true).Single(text => text.name == "suggestedAircraftPrice").text);

            ShopManager.Instance.Gold = 100000000;
            // Of MaxLevel taps, the first MaxLevel - 1 buy the remaining levels, paying Prices[1]
            // onward, and the last finds the upgrade at max and does nothing; with MaxLevel 10,
            // bought ends at 1 + 9 = 10.
            for (int level = 1; level <= config.MaxLevel; level++)
            {
                TapBuy(item);
            }

            var paid = config.Prices.Skip(1).Aggregate(BigInteger.Zero, (sum, price) => sum + price.GetValue());
            Assert.Equal(100000000 - paid, ShopManager.Instance.Gold);
            Assert.Equal(config.MaxLevel - 1, UpgradeData.GetUpgradeData(config).Level);
            Assert.Equal(config.MaxLevel, bought);
            Assert.Equal("MAX", Text(item, "PriceText"));

            // A shorter list (a downloaded sheet) leaves no pooled item behind; closing lets the
            // board drag again.
            UpgradeConfigManager.Instance.Items.Remove(config);
            upgrades.UpgradesButton.onClick.Invoke();
            Assert.DoesNotContain(items, shopItem => shopItem.gameObject.activeSelf && shopItem.Item == config);
            upgrades.Hide();
            // Closing the window gives dragging back to the merge board.
            Assert.True(AircraftController.Instance.Merger.CanDrag);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void ATimewarpPaysTheFightingAircraftsDpsForItsHoursForGems()
        {
            Fight(1);
            Window.Get<GamePlayWindow>().TimewarpButton.onClick.Invoke();
            var item = Window.Get<TimewarpShopWindowPanel>().Items[0];
            // The first timewarp offered lasts one hour.
            Assert.Equal(1f, item.Item.Hours);
            var gold = ShopManager.Instance.Gold;
            var gems = ShopManager.Instance.Gems;

            TapBuy(item);
            Assert.Equal(gems - item.Item.Price, ShopManager.Instance.Gems);
            // An hour of level-1 DPS, allowing one second of drift.
            Assert.InRange(ShopManager.Instance.Gold - gold, Dps * 3599, Dps * 3600);

            // One gem short of the price: the tap leaves gold unchanged.
            ShopManager.Instance.Gems = item.Item.Price - 1;
            gold = ShopManager.Instance.Gold;
            TapBuy(item);
            Assert.Equal(gold, ShopManager.Instance.Gold);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void OfflineEarningsPayTheTimeAwayAtStartAndOnResumeUpToTheCapAndDoubleForGemsOrAnAd()
        {
            Fight(1);
            var gold = ShopManager.Instance.Gold;
            // The callback moves the last session two hours back and saves it, so the restarted
            // scene finds two hours away.
            SceneFixture.Restart(() =>
            {
                ShopData.Data.LastSessionTime = DateTime.Now.AddHours(-2).ToString();
                ShopData.Save();
            });
            // No wave: the fighting aircraft earns nothing while the test runs.
            WaveController.Instance.CanSpawnWave = false;
            var window = Window.Get<OfflineEarningsWindow>();
            var paid = ShopManager.Instance.Gold - gold;
            Assert.True(window.IsShown);
            // 7200 seconds of DPS scaled by OfflineEarningsMultiplier, with two seconds of slack.
            Assert.InRange(paid, (Dps * 7200).MultiplyByFloat(Global.OfflineEarningsMultiplier), (Dps * 7202).MultiplyByFloat(Global.OfflineEarningsMultiplier));

            gold = ShopManager.Instance.Gold;
            var gems = ShopManager.Instance.Gems;
            window.OnDoubleForGemsClick();
            Assert.Equal(gems - Global.OfflineEarningsGemDoublePrice, ShopManager.Instance.Gems);
            // Doubling pays paid × (multiplier - 1) on top, bringing the total to multiplier times
            // the first payment.
            Assert.Equal(gold + paid * (Global.OfflineEarningsGemDoubleMultiplier - 1), ShopManager.Instance.Gold);
            window.Hide();

            // Away longer than the cap: paid for OfflineEarningsMaxHours; the doubling is offered again.
            Application.Pause(true);
            PlayerLoop.Frame();
            ShopData.Data.LastSessionTime = DateTime.Now.AddHours(-10).ToString();
            gold = ShopManager.Instance.Gold;
            Application.Pause(false);
            PlayerLoop.Frame();
            var capped = (Dps * 3600 * Global.OfflineEarningsMaxHours).MultiplyByFloat(Global.OfflineEarningsMultiplier);
            Assert.True(window.IsShown);
            Assert.Equal(gold + capped, ShopManager.Instance.Gold);

            window.OnDoubleForAdClick();
            // The ad reward arrives within three frames and adds the capped sum a second time.
            PlayerLoop.Run(3);
            Assert.Equal(gold + capped * 2, ShopManager.Instance.Gold);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void DailyLoginGivesEachDaysRewardAndTheStreakGemsTwoDaysAwayResetTheStreakAndTheLastDayWraps()
        {
            var panel = Window.Get<DailyLoginWindowPanel>();
            var nodes = panel.GetComponentsInChildren<UpgradeNode>(true);

            // Claims today's reward and closes both pop-ups; returns the gems and gold won.
            (BigInteger gems, BigInteger gold) Claim(int daysSinceLastClaim)
            {
                if (daysSinceLastClaim > 0)
                {
                    DailyLoginData.Data.LastLoginDate = DateTime.Now.AddDays(-daysSinceLastClaim).ToString();
                }

                var gems = ShopManager.Instance.Gems;
                var gold = ShopManager.Instance.Gold;
                Window.Get<GamePlayWindow>().DailyLoginButton.onClick.Invoke();
                panel.CheckReward();
                var reward = Window.Get<DailyRewardWindow>();
                Assert.True(reward.IsShown);
                reward.Hide();
                PlayerLoop.RunFor(0.2f);
                Assert.True(reward.IsShown);
                reward.Hide();
                panel.Hide();
                return (ShopManager.Instance.Gems - gems, ShopManager.Instance.Gold - gold);
            }

            Press(KeyCode.D);
            Assert.True(panel.IsShown);
            // Each gem count is the day's gems plus streak gems equal to the streak: day 1 gives
            // 5, and streak 1 adds 1.
            Assert.Equal((5 + 1, BigInteger.Zero), Claim(0));
            Assert.Equal(1, DailyLoginData.Data.CurrentStreak);

            // The same day gives nothing more.
            panel.Show();
            panel.CheckReward();
            Assert.False(Window.Get<DailyRewardWindow>().IsShown);
            panel.Hide();

            // Day 2 adds only streak 2's gems and places one aircraft; two nodes now show as
            // claimed.
            Assert.Equal((2, BigInteger.Zero), Claim(1));
            Assert.Single(AircraftController.Instance.Aircrafts);
            panel.Show();
            Assert.Equal(new[] { true, true, false, false, false }, nodes.Select(node => node.transform.GetChild(0).gameObject.activeSelf));
            panel.Hide();

            // Two days away reset the streak to 1; day 3 activates the gold_discount_25 booster.
            Assert.Equal((1, BigInteger.Zero), Claim(2));
            Assert.Equal("gold_discount_25", BoosterController.Instance.GetActiveBoosters(BoosterType.AircraftGoldDiscount).Single().Config.Id);
            TotalGoldData.Data.TotalGold = new SerializedBigInteger(1000);
            // Day 4's 500 gold follows from TotalGold being set to 1000 just before; streak 2 adds
            // 2 gems.
            Assert.Equal((2, new BigInteger(500)), Claim(1));
            Assert.Equal(5, DailyLoginData.Data.CurrentDay);

            // The last day is given, then the calendar starts again at day 1.
            DailyLoginData.Data.CurrentDay = 7;
            // Forcing day 7 gives 25 gems plus streak 3, then the calendar wraps: day 1 again
            // gives 5 plus streak 4.
            Assert.Equal((25 + 3, BigInteger.Zero), Claim(1));
            Assert.Equal(1, DailyLoginData.Data.CurrentDay);
            Assert.Equal((5 + 4, BigInteger.Zero), Claim(1));
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void DamageBoosterTimeForGemsAndAdsGivesTwoThenThreeOneMoreWhenSubscribedAndIsSaved()
        {
            var manager = DamageBoosterManager.Instance;
            var window = Window.Get<DamageBoosterWindow>();
            var message = SideBarMessage.Instance.GetComponentInChildren<TextMeshProUGUI>(true);
            Assert.Equal(1, manager.CurrentMultiplier);

            Window.Get<GamePlayWindow>().DamageBoosterButton.onClick.Invoke();
            var gems = ShopManager.Instance.Gems;
            window.OnBuyForGemsClick();
            PlayerLoop.RunFor(2f);
            Assert.Equal(gems - Global.DamageBoosterGemPrice, ShopManager.Instance.Gems);
            // After two seconds, about two have counted down from the gem time; the 1.5 to 2.5
            // window allows for frame timing.
            Assert.InRange(manager.CurrentTime, Global.DamageBoosterGemTime - 2.5f, Global.DamageBoosterGemTime - 1.5f);
            Assert.Equal(2, manager.CurrentMultiplier);
            window.Hide();
            // With the window hidden, the sidebar message shows the current multiplier.
            Assert.Equal("X2", message.text);
            Assert.True(message.gameObject.activeSelf);

            window.Show();
            window.OnBuyForAdClick();
            PlayerLoop.RunFor(2f);
            window.Hide();
            // Ad time is added to what was left, less about four seconds run so far, and the
            // multiplier steps up to 3.
            Assert.InRange(manager.CurrentTime, Global.DamageBoosterGemTime + Global.DamageBoosterAdTime - 4.5f, Global.DamageBoosterGemTime + Global.DamageBoosterAdTime - 3f);
            Assert.Equal("X3", message.text);

            // An active subscription adds one more, making 4.
            GlobalData.Data.SubscriptionEndTime = DateTime.Now.AddDays(1).ToString();
            Assert.Equal(4, manager.CurrentMultiplier);

            var left = manager.CurrentTime;
            // The remaining time survives the restart, losing at most half a second.
            SceneFixture.Restart();
            Assert.InRange(DamageBoosterManager.Instance.CurrentTime, left - 0.5f, left);
            // With no time left the multiplier is 1, even while subscribed.
            DamageBoosterManager.Instance.CurrentTime = 0f;
            Assert.Equal(1, DamageBoosterManager.Instance.CurrentMultiplier);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void ABoosterDropFliesByOrIsTappedAndActivatedForAnAdLowersThePriceAndRunsAcrossARestartUntilItExpires()
        {
            var controller = BoosterController.Instance;
            var spawned = 0;
            var updates = 0;
            controller.OnBoosterSpawn += () => spawned++;
            controller.OnBoostersUpdated += boosters => updates++;

            void Spawn()
            {
                // Backdating the last spawn by BoosterSpawnFrequency makes the next frame spawn a
                // drop.
                BoosterData.Data.LastSpawnTime = DateTime.Now.AddSeconds(-Global.BoosterSpawnFrequency).ToString();
                PlayerLoop.Frame();
                Assert.True(controller.Drop.activeSelf);
            }

            Spawn();
            // Left alone, the drop flies off after BoosterFloatingDuration.
            PlayerLoop.RunFor(Global.BoosterFloatingDuration + 0.1f);
            Assert.False(controller.Drop.activeSelf);
            Assert.Equal(1, spawned);

            Spawn();
            // StopBooster keeps the second drop on screen so it can be tapped; the tap hides it
            // and opens BoosterWindow.
            controller.StopBooster = true;
            PlayerLoop.RunFor(Global.BoosterFloatingDuration + 0.1f);
            Assert.True(controller.Drop.activeSelf);
            var price = AircraftData.GetCurrentGoldPrice(Level1);
            controller.Drop.GetComponent<Button>().onClick.Invoke();
            var window = Window.Get<BoosterWindow>();
            Assert.False(controller.Drop.activeSelf);
            Assert.True(window.IsShown);

            var log = SceneFixture.Log(() =>
            {
                // Activation goes through an ad; three frames let it finish and close the window.
                window.ActivationButton.onClick.Invoke();
                PlayerLoop.Run(3);
            });
            Assert.False(window.IsShown);
            Assert.Contains("SendEventBooster", log);
            Assert.Equal(1, updates);
            var booster = controller.GetActiveBoosters(BoosterType.AircraftGoldDiscount).Single();
            // The booster's Value is the fraction taken off the level-1 price.
            Assert.Equal(price - price.MultiplyByFloat(booster.Value), AircraftData.GetCurrentGoldPrice(Level1));

            SceneFixture.Restart();
            Assert.Equal(booster.Config.Id, BoosterController.Instance.GetActiveBoosters(BoosterType.AircraftGoldDiscount).Single().Config.Id);

            SceneFixture.Restart(() =>
            {
                // Backdates the saved activation by the booster's full Duration, so it has expired
                // by the time the scene restarts.
                BoosterData.Data.ActiveBoosters[0].ActivationTime = DateTime.Now.AddSeconds(-booster.Config.Duration).ToString();
                BoosterData.Save();
            });
            // The restarted controller needs its own handler; one frame later it reports the
            // expiry, clears the saved booster and restores the price.
            BoosterController.Instance.OnBoostersUpdated += boosters => updates++;
            PlayerLoop.Frame();
            Assert.Equal(2, updates);
            Assert.Empty(BoosterController.Instance.GetActiveBoosters(BoosterType.AircraftGoldDiscount));
            Assert.Empty(BoosterData.Data.ActiveBoosters);
            Assert.Equal(price, AircraftData.GetCurrentGoldPrice(Level1));
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }
}
