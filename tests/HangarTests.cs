/*
 * Drives the hangar board through the live scene, each test starting from a profile past the
 * tutorial. Tests place aircraft, simulate drags and taps through the SceneFixture helpers, and
 * check the live aircraft list, the saved aircraft states, gold and the windows shown. Slot turns
 * a slot index into a world position, and InSlot finds the aircraft holding an index. Each test
 * ends by checking that the player loop collected no exceptions during the frames it ran.
 */
using System;
using System.Linq;
using System.Numerics;
using GalaxyMerge.Behaviours;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.View.UI;
using SwiftMerger;
using UnityEngine;
using Xunit;
using static Tests.SceneFixture;
using Vector3 = UnityEngine.Vector3;

namespace Tests
{
    [Collection("Scene")]
    public class HangarTests
    {
        /// <summary>
        /// An expression-bodied property, so it reads the singleton on every use and follows the
        /// new instance after SceneFixture.Restart.
        /// </summary>
        private static AircraftController Hangar => AircraftController.Instance;

        public HangarTests()
        {
            // xUnit creates a new instance for every test, so each test gets its own fresh
            // past-tutorial start.
            StartPastTutorial();
        }

        private static Vector3 Slot(int index)
        {
            // Only Index is set on the SlotInfo, and the other fields keep their defaults.
            return MergeController.Instance.GetSlotPosition(new SlotInfo { Index = index });
        }

        private static AircraftBehaviour InSlot(int index)
        {
            // Gives null for an empty slot. It throws if two aircraft report the same index, so it
            // also catches a doubly occupied slot.
            return Hangar.Aircrafts.SingleOrDefault(aircraft => aircraft.Slot.Index == index);
        }

        [Fact]
        public void BuyButtonBuysTheSuggestedAircraftUntilGoldOrSlotsRunOut()
        {
            // The starting gold equals exactly one level-1 price, so the first buy brings gold to
            // zero.
            var price = AircraftData.GetCurrentGoldPrice(Level(1));
            Assert.Equal(price, ShopManager.Instance.Gold);

            MergeController.Instance.BuyButton.onClick.Invoke();
            Assert.Equal(1, InSlot(0).Level);
            Assert.Equal(BigInteger.Zero, ShopManager.Instance.Gold);
            Assert.True(AircraftData.GetCurrentGoldPrice(Level(1)) > price);

            // With zero gold this second press buys nothing.
            MergeController.Instance.BuyButton.onClick.Invoke();
            Assert.Single(Hangar.Aircrafts);

            ShopManager.Instance.Gold = 1000000;
            // A million gold and 20 presses fill every slot. Presses after the board is full buy
            // nothing.
            for (int i = 0; i < 20; i++)
            {
                MergeController.Instance.BuyButton.onClick.Invoke();
            }

            var gold = ShopManager.Instance.Gold;
            MergeController.Instance.BuyButton.onClick.Invoke();
            // On a full board a press leaves gold unchanged. The saved states must match the live
            // aircraft one for one in count.
            Assert.Equal(gold, ShopManager.Instance.Gold);
            Assert.Equal(0, MergeController.Instance.GetFreeSlotAmount());
            Assert.Equal(Hangar.Aircrafts.Count, AircraftData.Data.AircraftStates.Count);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void DraggingOntoTheSellZoneSellsAnIdleAircraftButNotABoxedOne()
        {
            // The idle level-3 aircraft takes slot 0 and the boxed one slot 1, as the two drags
            // below rely on.
            Place(3, 1);
            Place(3, 1, "GoldBox");
            ShopManager.Instance.Gold = 0;
            // The search includes inactive children. Single throws if no child or more than one
            // child is named "SellZone".
            var sellZone = MergeController.Instance.GetComponentsInChildren<Transform>(true).Single(t => t.name == "SellZone").position;

            Drag(Slot(1), sellZone);
            Assert.Equal(3, InSlot(1).Level);
            Assert.Equal(BigInteger.Zero, ShopManager.Instance.Gold);

            Drag(Slot(0), sellZone);
            Assert.Null(InSlot(0));
            Assert.Single(AircraftData.Data.AircraftStates);
            // The payout is the level-3 gold price times the selling percentage, computed through
            // MultiplyByFloat. The factor is therefore cut to thousandths in the same way as the
            // game's calculation.
            Assert.Equal(AircraftData.GetCurrentGoldPrice(Level(3)).MultiplyByFloat(GlobalConfigManager.Main.AircraftSellingPercentage),
                ShopManager.Instance.Gold);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void DraggingOntoTheSameLevelMergesAndOntoAnotherLevelDoesNot()
        {
            // Three level-1 aircraft fill slots 0, 1 and 2.
            Place(1, 3);

            // The log captured during the drag lets the test check the unlock event sent for the
            // new level 2.
            var log = SceneFixture.Log(() => Drag(Slot(0), Slot(1)));
            Assert.Null(InSlot(0));
            Assert.Equal(2, InSlot(1).Level);
            // A merge that reaches a new level raises the highest level and opens the unlock
            // window, which blocks the next drag.
            Assert.Equal(2, ShopData.Data.HighestAircraftLevel);
            Assert.True(Window.Get<AircraftUnlockWindow>().IsShown);
            Assert.Contains("Firebase SendEventUnlockPlane 2", log);
            // No dragging while a window is open.
            Drag(Slot(2), Slot(5));
            Assert.Equal(1, InSlot(2).Level);
            Window.Get<AircraftUnlockWindow>().Hide();

            // Level 1 dropped on level 2 swaps nothing and merges nothing, and both stay where
            // they were.
            Drag(Slot(2), Slot(1));
            Assert.Equal(1, InSlot(2).Level);
            Assert.Equal(2, InSlot(1).Level);

            Drag(Slot(2), Slot(5));
            Assert.Null(InSlot(2));
            // The comparison follows list order, so the state of the level-1 aircraft moved to
            // slot 5 must come before the merged level-2 in slot 1.
            Assert.Equal(new[] { (1, 5), (2, 1) }, AircraftData.Data.AircraftStates.Select(state => (state.Level, state.Slot.Index)));
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void NoMergeBeyondTheMaxLevel()
        {
            // Two aircraft at the maximum level cannot merge, so both stay and the count remains
            // 2.
            Place(GlobalConfigManager.Main.MaxLevel, 2);
            Drag(Slot(0), Slot(1));
            Assert.Equal(GlobalConfigManager.Main.MaxLevel, InSlot(0).Level);
            Assert.Equal(2, Hangar.Aircrafts.Count);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void ABoxedAircraftOpensOnTapAndCannotMergeOrFightBefore()
        {
            // Both level-1 aircraft start boxed, and only slot 0's aircraft has the counter
            // attached.
            Place(1, 2, "FreeBox");
            var opened = 0;
            InSlot(0).OnBoxOpened += () => opened++;

            Drag(Slot(0), Slot(1));
            // While boxed, neither a merge nor a drag above the board takes effect.
            Drag(Slot(1), AboveTheBoard);
            Assert.Equal(2, Hangar.Aircrafts.Count);
            Assert.Empty(Hangar.ActiveAircrafts);

            Tap(Slot(0));
            // Each tap opens one box. Only slot 0's opening reaches the counter, so it reads 1.
            Tap(Slot(1));
            Assert.Equal(1, opened);
            Assert.False(InSlot(0).BoxIsActive());

            // With both boxes open, the same-level merge now goes through.
            Drag(Slot(0), Slot(1));
            Assert.Equal(2, InSlot(1).Level);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void DraggingAboveTheBoardActivatesUpToTheMaximumAndATapBringsItBack()
        {
            // One aircraft more than the fighting maximum, so the last drag above the board must
            // be refused.
            Place(1, Hangar.MaxFightingAircraftsAmount + 1);
            var activated = 0;
            MergeController.Instance.OnItemActivated += item => activated++;

            // The <= bound runs the loop MaxFightingAircraftsAmount + 1 times, one drag per placed
            // aircraft.
            for (int i = 0; i <= Hangar.MaxFightingAircraftsAmount; i++)
            {
                Drag(Slot(i), AboveTheBoard);
            }

            Assert.Equal(Hangar.MaxFightingAircraftsAmount, activated);
            Assert.Equal(Hangar.MaxFightingAircraftsAmount, Hangar.ActiveAircrafts.Count);
            Assert.False(InSlot(Hangar.MaxFightingAircraftsAmount).IsActivated);
            Assert.True(AircraftData.Data.AircraftStates.Single(state => state.Slot.Index == 0).IsFighting);

            // The tap goes to the aircraft's current position, which lies off its slot while it
            // fights. Afterwards it must stand on its slot position again.
            Tap(InSlot(0).transform.position);
            Assert.Equal(Hangar.MaxFightingAircraftsAmount - 1, Hangar.ActiveAircrafts.Count);
            Assert.False(AircraftData.Data.AircraftStates.Single(state => state.Slot.Index == 0).IsFighting);
            Assert.Equal(MergeController.Instance.GetSlotPosition(InSlot(0).Slot), InSlot(0).transform.position);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void FreeDropsAndUnclaimedBoxesLandOnlyOnFreeSlots()
        {
            // Waiting one second past the drop interval yields one boxed free aircraft in slot 0.
            // Its level comes from the level-1 config's FreeAircraft.
            PlayerLoop.RunFor(GlobalConfigManager.Main.FreeDropFrequency + 1f);
            Assert.Equal(Level(1).FreeAircraft, InSlot(0).Level);
            Assert.True(InSlot(0).BoxIsActive());

            // After the free drop and ten placed aircraft, 11 aircraft are on the board. One of
            // the two unclaimed boxes takes the last free slot and the other stays counted, which
            // the asserts show as 0 free slots and 1 box left.
            Place(1, 10);
            GlobalData.Data.NotClaimedBoxes = 2;
            PlayerLoop.Frame();
            Assert.Equal(0, MergeController.Instance.GetFreeSlotAmount());
            Assert.Equal(1, GlobalData.Data.NotClaimedBoxes);

            // On the full board another drop interval adds nothing, so the count stays at 12 and
            // the box stays unclaimed.
            PlayerLoop.RunFor(GlobalConfigManager.Main.FreeDropFrequency + 1f);
            Assert.Equal(12, Hangar.Aircrafts.Count);
            Assert.Equal(1, GlobalData.Data.NotClaimedBoxes);

            // Opening slot 0's box and merging slot 1 into it frees slot 1. On the next frame the
            // remaining unclaimed box lands there.
            Tap(Slot(0));
            Drag(Slot(1), Slot(0));
            PlayerLoop.Frame();
            Assert.Equal(0, GlobalData.Data.NotClaimedBoxes);
            Assert.True(InSlot(1).BoxIsActive());
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void TheBoardSurvivesASaveAndAFreshLoad()
        {
            // Slot 1's aircraft moves to slot 7 and slot 0's goes to fight. The restart then loads
            // what SaveProfile wrote.
            Place(3, 2);
            Drag(Slot(1), Slot(7));
            Drag(Slot(0), AboveTheBoard);
            GlobalController.Instance.SaveProfile();

            SceneFixture.Restart();
            Assert.Equal(3, InSlot(0).Level);
            Assert.Equal(3, InSlot(7).Level);
            // The aircraft that was fighting comes back as the only active one.
            Assert.Equal(new[] { InSlot(0) }, Hangar.ActiveAircrafts);
            Assert.Equal(2, Hangar.Aircrafts.Count);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        /// <summary>
        /// Highest 1 sells nothing by gems, 2 sells level 2, 4 sells levels 2 and 3, and 8 sells
        /// levels 5 and 6.
        /// </summary>
        [Theory]
        [InlineData(1, new int[0])]
        [InlineData(2, new[] { 2 })]
        [InlineData(4, new[] { 2, 3 })]
        [InlineData(8, new[] { 5, 6 })]
        public void TheGemMethodSellsAWindowOfLevelsBelowTheHighest(int highest, int[] levels)
        {
            ShopData.Data.HighestAircraftLevel = highest;
            ShopData.Data.LastFreeUpgradeTime = DateTime.Now.ToString();
            Window.Get<GamePlayWindow>().OnShopClick();

            var items = Window.Get<UpgradesWindow>().AircraftShopWindowPanel.Items;
            Assert.Equal(AircraftConfigManager.Instance.Items.Count, items.Count);
            // The search includes inactive children. The levels of items whose gem method is
            // active are compared in shop order.
            Assert.Equal(levels, items.Where(item => item.GetComponentInChildren<GemPurchaseMethod>(true).gameObject.activeSelf)
                .Select(item => item.Item.Level));

            ShopManager.Instance.Gems = 100;
            // In the empty case this looks up level 0, which no item matches, so nothing is bought
            // and no aircraft appears.
            var gemItem = items.FirstOrDefault(item => item.Item.Level == levels.FirstOrDefault());
            if (gemItem != null)
            {
                TapBuy(gemItem);
            }

            // 100 gems must cover the first gem-priced level for exactly one aircraft to be added.
            Assert.Equal(levels.Length == 0 ? 0 : 1, Hangar.Aircrafts.Count);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void TheShopSellsForGoldAtARisingPriceAndForFreeForAnAd()
        {
            ShopData.Data.LastFreeUpgradeTime = DateTime.Now.ToString();
            ShopData.Data.HighestAircraftLevel = 2;
            ShopManager.Instance.Gold = 1000;
            Window.Get<GamePlayWindow>().OnShopClick();
            var item = Window.Get<UpgradesWindow>().AircraftShopWindowPanel.Items[0];
            // The first shop item is paid at the level-1 gold price, which is read before buying
            // so the rise can be checked.
            var price = AircraftData.GetCurrentGoldPrice(Level(1));

            TapBuy(item);
            Assert.Equal(1000 - price, ShopManager.Instance.Gold);
            // An aircraft bought in the shop arrives boxed.
            Assert.True(InSlot(0).BoxIsActive());
            Assert.True(AircraftData.GetCurrentGoldPrice(Level(1)) > price);

            // A watch time a day back makes the ad offer available once UpdateShopItems refreshes
            // the items.
            ShopData.Data.LastAircraftForAdWatchTime = DateTime.Now.AddDays(-1).ToString();
            Window.Get<UpgradesWindow>().UpdateShopItems();
            Assert.True(item.CanBuyForFree());
            var gold = ShopManager.Instance.Gold;
            TapBuy(item);
            // Lets the ad play out over the player loop before gold and the aircraft count are
            // checked.
            PlayerLoop.Run(2);
            Assert.Equal(gold, ShopManager.Instance.Gold);
            Assert.Equal(2, Hangar.Aircrafts.Count);
            // The watched video leaves no further video ready.
            Assert.False(ShopManager.Instance.IsVideoAdReady());
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Theory]
        [InlineData("none", 1)]
        [InlineData("gems", 3)]
        [InlineData("ad", 3)]
        public void ABoughtAircraftIsOfferedAFreeUpgradeAndPlacedOnClose(string upgrade, int level)
        {
            ShopManager.Instance.Gems = 10;
            Window.Get<GamePlayWindow>().OnShopClick();
            TapBuy(Window.Get<UpgradesWindow>().AircraftShopWindowPanel.Items[0]);
            var window = Window.Get<FreeUpgradeWindow>();
            Assert.True(window.IsShown);
            // The aircraft is not placed while the upgrade window is open, only when it is hidden.
            Assert.Empty(Hangar.Aircrafts);

            if (upgrade == "gems")
            {
                window.OnUpgradeForGemsClick();
                // The gem upgrade costs FreeUpgradeGemPrice from the 10 gems set above.
                Assert.Equal(10 - GlobalConfigManager.Main.FreeUpgradeGemPrice, ShopManager.Instance.Gems);
            }
            else if (upgrade == "ad")
            {
                window.OnUpgradeForAdClick();
                PlayerLoop.Run(2);
            }

            window.Hide();
            Assert.Equal(level, InSlot(0).Level);
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }
}
