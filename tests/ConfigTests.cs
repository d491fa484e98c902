/*
 * Checks the tab-separated sheet parser on made-up text, and the shipped config sheets as a whole.
 * Sheet builds a separate UpgradeConfigManager named ParserTest and registers text under
 * Configs/ParserTest, the path Load is expected to read for that name, so parser tests leave the
 * shared managers alone. Malformed cells and text that is not a sheet must raise FormatException.
 * The loading test runs AssetManager frame by frame, then checks that the loaded sheets refer to
 * each other consistently.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using GalaxyMerge.Configs;
using GalaxyMerge.Managers;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Scene")]
    public class ConfigTests
    {
        /// <summary>
        /// A real manager of its own (not the shared Instance) reading the given sheet text.
        /// </summary>
        private static UpgradeConfigManager Sheet(string text)
        {
            // The name chosen here picks the resource Load reads, so it must match the registered
            // path.
            var manager = ScriptableObject.CreateInstance<UpgradeConfigManager>();
            manager.name = "ParserTest";
            Resources.Register("Configs/ParserTest", new TextAsset(text));
            return manager;
        }

        [Fact]
        public void TheParserReadsBigNumbersArraysEnumsAndResources()
        {
            // One header, a full row, a blank line and a row of empty cells, all with CRLF
            // endings; the Notes column is accepted alongside the known ones.
            var manager = Sheet("Id\tUpgradeType\tBasePrice\tMultiplierRange\tPrices\tMultipliers\tIcon\tNotes\r\n"
                + "d\tAircraftGoldDiscount\t123456789012345678901234567890\t0.1;1\t5;6\t0.5;1.5\tIcons/Damage\tany\r\n"
                + "\r\n"
                + "plain\t\t\t\t\t\t\t\r\n");
            manager.Load(null);

            var row = manager.GetById("d");
            // A 30-digit value, too large for a long, survives intact as a BigInteger.
            Assert.Equal(BigInteger.Parse("123456789012345678901234567890"), row.BasePrice.GetValue());
            Assert.Equal(UpgradeType.AircraftGoldDiscount, row.UpgradeType);
            // Cells split on ';' into arrays; MultiplierRange's two parts become Min and Max.
            Assert.Equal(new BigInteger[] { 5, 6 }, Array.ConvertAll(row.Prices, price => price.GetValue()));
            Assert.Equal(new[] { 0.5f, 1.5f }, row.Multipliers);
            Assert.Equal(0.1f, row.MultiplierRange.Min);
            Assert.Equal(1f, row.MultiplierRange.Max);
            // The Icons/Damage cell is loaded as a resource whose name is its last path segment.
            Assert.Equal("Damage", row.Icon.name);
            // The blank line is no row; empty cells leave the defaults.
            Assert.Equal(2, manager.Items.Count);
            // The empty Prices cell leaves the array null rather than empty.
            Assert.Null(manager.GetById("plain").Prices);
        }

        [Theory]
        [InlineData("BasePrice", "12x")]
        [InlineData("UpgradeType", "Speed")]
        [InlineData("Multipliers", "0.5;lots")]
        public void ABadCellNamesItsLineAndColumn(string column, string cell)
        {
            var manager = Sheet("Id\t" + column + "\nok\t\nbad\t" + cell + "\n");

            var error = Assert.Throws<FormatException>(() => manager.Load(null));
            Assert.Contains("line 3, column " + column, error.Message);
        }

        [Theory]
        [InlineData("Id\tBasePrice\n")]
        [InlineData("<html>\n<body>Not found</body>\n")]
        public void TextWithoutRowsOrKnownColumnsIsNoSheet(string text)
        {
            var manager = Sheet(text);

            Assert.Throws<FormatException>(() => manager.Load(null));
        }

        [Fact]
        public void LoadingReadsEveryShippedSheetReportsProgressThenFinishes()
        {
            // Starts from a reset scene so loading begins from nothing.
            SceneFixture.Reset();
            var shares = new List<float>();
            var events = new List<string>();
            Action<float> onProgress = share => shares.Add(share);
            Action onFinished = () => events.Add("finished");
            // These are static events, so the finally block removes the handlers to keep them from
            // firing in later tests.
            LoadingManager.OnProgressChanged += onProgress;
            LoadingManager.OnFinished += onFinished;
            try
            {
                AssetManager.LoadConfigsAndAssets(() => events.Add("loaded"));
                // One share is reported synchronously by the call itself.
                Assert.Single(shares); // then one manager a frame
                Assert.True(PlayerLoop.RunUntil(() => events.Contains("loaded"), 100));
            }
            finally
            {
                LoadingManager.OnProgressChanged -= onProgress;
                LoadingManager.OnFinished -= onFinished;
            }

            Assert.Empty(PlayerLoop.Exceptions);
            // 14 shares in all, the last exactly 1 and every one above two thirds; OnFinished
            // fires before the callback passed to LoadConfigsAndAssets.
            Assert.Equal(14, shares.Count);
            Assert.Equal(1f, shares[13]);
            Assert.True(shares.TrueForAll(share => share > 2f / 3f)); // past the fake load's two thirds
            Assert.Equal(new[] { "finished", "loaded" }, events);

            // The new profile's gold (the level-1 price) is the start gold; every level has its row.
            var global = GlobalConfigManager.Main;
            var aircraft = AircraftConfigManager.Instance;
            // Ties the start gold to the level-1 aircraft price.
            Assert.Equal(aircraft.GetByLevel(1).GoldPrice.GetValue(), global.StartGold.GetValue());
            // Every level from 1 to MaxLevel must name free and suggested aircraft levels that
            // exist, and one past MaxLevel has no row.
            for (int level = 1; level <= global.MaxLevel; level++)
            {
                Assert.NotNull(aircraft.GetByLevel(aircraft.GetByLevel(level).FreeAircraft));
                Assert.NotNull(aircraft.GetByLevel(aircraft.GetByLevel(level).SuggestedAircraft));
            }
            Assert.Null(aircraft.GetByLevel(global.MaxLevel + 1));

            foreach (var box in new[] { "FreeBox", "GoldBox", "MarketBox" })
            {
                Assert.NotNull(BoxConfigManager.Instance.GetById(box));
            }

            // Ten waves, the last (index 9) the boss; every enemy they name exists, "small" too.
            var waves = WaveConfigManager.Instance.Items;
            Assert.Equal(10, waves.Count);
            Assert.Equal(new[] { "boss" }, waves[9].Enemies);
            var enemies = new List<string> { "small" };
            // Each enemy Id a wave names, plus the hand-spawned "small", needs both a stats row
            // and a visual row.
            waves.ForEach(wave => enemies.AddRange(wave.Enemies));
            foreach (var enemy in enemies)
            {
                Assert.NotNull(EnemyConfigManager.Instance.GetById(enemy));
                Assert.NotNull(EnemyVisualConfigManager.Instance.GetById(enemy));
            }

            // Each special offer is an in-app item of that type with its own offer row; the
            // subscription item's Id needs a subscription row, and a NoAds item must exist.
            foreach (var offer in new[] { "special_offer_1", "special_offer_2", "special_offer_3" })
            {
                Assert.Equal(InappType.SpecialOffer, InappConfigManager.Instance.GetById(offer).InappType);
                Assert.NotNull(SpecialOfferConfigManager.Instance.GetById(offer));
            }
            var subscription = InappConfigManager.Instance.Items.Find(inapp => inapp.InappType == InappType.Subscription);
            Assert.NotNull(SubscriptionConfigManager.Instance.GetById(subscription.Id));
            Assert.NotNull(InappConfigManager.Instance.Items.Find(inapp => inapp.InappType == InappType.NoAds));

            // TutorialStep10 buys the first upgrade as the damage one.
            Assert.Equal(UpgradeType.Damage, UpgradeConfigManager.Instance.Items[0].UpgradeType);
            // Each upgrade needs one price and one multiplier per level.
            foreach (var upgrade in UpgradeConfigManager.Instance.Items)
            {
                Assert.Equal(upgrade.MaxLevel, upgrade.Prices.Length);
                Assert.Equal(upgrade.MaxLevel, upgrade.Multipliers.Length);
            }
            Assert.NotNull(UpgradeConfigManager.Instance.GetByType(UpgradeType.AircraftGoldDiscount));

            // The last day is never granted: the first six cover the four reward types.
            var days = DailyLoginConfigManager.Instance.Items;
            Assert.Equal(7, days.Count);
            // The reward types of days 1 to 6 form a set of exactly four.
            Assert.Equal(4, new HashSet<RewardType>(days.GetRange(0, 6).ConvertAll(day => day.RewardType)).Count);
            // Booster and box rewards must name an existing booster or box.
            foreach (var day in days)
            {
                if (day.RewardType == RewardType.Booster) Assert.NotNull(BoosterConfigManager.Instance.GetById(day.RewardId));
                if (day.RewardType == RewardType.Box) Assert.NotNull(BoxConfigManager.Instance.GetById(day.RewardId));
            }

            Assert.NotEmpty(ProjectileConfigManager.Instance.Items);
            Assert.NotEmpty(TimewarpConfigManager.Instance.Items);
        }
    }
}
