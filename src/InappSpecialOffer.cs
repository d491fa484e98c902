/*
 * Non-consumable bundle offer, built either from a SpecialOfferConfig row or from explicit values.
 * On purchase it marks the offer as bought, grants gems and gold, and can raise every upgrade. It
 * also adds its discount to the global extra sale and drops gold boxes into free merge slots,
 * banking any that do not fit as unclaimed. Finally it saves the profile and hides the offer
 * controller and window.
 */
using System.Numerics;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.View.UI;
using SwiftGoogleSheetParser;
using SwiftMerger;
using UnityEngine;
using UnityEngine.Purchasing;
using Swift.Purchaser;
using GalaxyMerge.Utils;

public class InappSpecialOffer : IProduct
{
    private int _minGoldPrize;
    private float _goldMultiplier;
    
    public string ProductId { get; }
    public ProductType ProductType => ProductType.NonConsumable;
    public string DefaultPrice { get; }
    public int GemsPrize { get; }
    public float Discount { get; }
    public int UpgradesUp { get; }
    public int ExtraSlots { get; }
    public int Boxes { get; }
    /// <summary>
    /// Gold scales with the player's current total and has a floor. A total of 50000 with
    /// multiplier 0.2 gives 10000, and with MinimumGold 20000 the prize becomes 20000.
    /// MultiplyByFloat truncates the multiplier to three decimals.
    /// </summary>
    public BigInteger GoldPrize
    {
        get
        {
            var total = ProfileNode<TotalGoldData.TotalGoldDataContainer, TotalGoldData>.Data.TotalGold.GetValue();

            total = total.MultiplyByFloat(_goldMultiplier);

            if (total < _minGoldPrize)
                total = _minGoldPrize;

            return total;
        }
    }
    
    public void OnPurchaseCompleted(Product product, bool silent)
    {
        SheetDictionarySingleton<InappConfig, InappConfigManager>.Instance.GetById(ProductId);
        
        // The offer id is recorded and saved before any reward is granted.
        ProfileNode<GlobalData.GlobalDataContainer, GlobalData>.Data.PurchasedOffers.Add(ProductId);
        ProfileNode<GlobalData.GlobalDataContainer, GlobalData>.Save();

        SingletonBehaviour<ShopManager>.Instance.Gems += GemsPrize;
        SingletonBehaviour<ShopManager>.Instance.Gold += GoldPrize;
        SingletonBehaviour<ShopManager>.Instance.SaveProfile();

        // UpgradesUp only works as a switch: any positive value runs UpgradeData.Upgrade once per
        // configured upgrade, so 3 behaves like 1. Aircraft configs and the upgrades window are
        // then refreshed.
        if (UpgradesUp > 0)
        {
            var upgradeConfigs = SheetDictionarySingleton<UpgradeConfig, UpgradeConfigManager>.Instance.Items;
            foreach (var upgradeConfig in upgradeConfigs)
            {
                UpgradeData.Upgrade(upgradeConfig);
                SingletonBehaviour<AnalyticsManager>.Instance.SendEventBuyUpgrade(upgradeConfig.Name, UpgradeData.GetUpgradeData(upgradeConfig).Level + 1);
            }
            
            SingletonBehaviour<AircraftController>.Instance.UpdateConfigs();
            Window.Get<UpgradesWindow>().UpdateUpgradeItems();
        }

        // Discounts add up across purchased offers; two offers of 0.1 raise ExtraSale by 0.2.
        ProfileNode<GlobalData.GlobalDataContainer, GlobalData>.Data.ExtraSale += Discount;

        if (Boxes > 0)
        {
            var freeAircraftLvl = SheetDictionarySingleton<AircraftConfig, AircraftConfigManager>.Instance.GetByLevel(
                ProfileNode<ShopData.ShopDataContainer, ShopData>.Data.HighestAircraftLevel).FreeAircraft;
            
            var aircraft = SheetDictionarySingleton<AircraftConfig, AircraftConfigManager>.Instance.GetByLevel(freeAircraftLvl);
            var box = SheetDictionarySingleton<BoxConfig, BoxConfigManager>.Instance.GetById("GoldBox");
            var freeSlotsAmount = MergeController.Instance.GetFreeSlotAmount();
            // Boxes beyond the free slots are banked: 5 boxes with 3 free slots places 3 and adds
            // 2 to NotClaimedBoxes. Placement uses the GoldBox config and the aircraft at the
            // FreeAircraft level of the highest level reached.
            var boxesToPlace = Mathf.Min(Boxes, freeSlotsAmount);

            ProfileNode<GlobalData.GlobalDataContainer, GlobalData>.Data.NotClaimedBoxes += Boxes - boxesToPlace;
            
            SingletonBehaviour<AircraftController>.Instance.AddAircraftToEmptySlot(aircraft, isBoost: true, dropConfig: box, amount: boxesToPlace);
        }

        // A second save persists ExtraSale and NotClaimedBoxes, which changed after the first
        // save.
        ProfileNode<GlobalData.GlobalDataContainer, GlobalData>.Save();
        SingletonBehaviour<GlobalController>.Instance.SaveProfile();
        
        SpecialOfferController.Instance.gameObject.SetActive(false);

        var offerWindow = Window.Get<SpecialOfferWindow>();
        if(offerWindow.IsShown)
            offerWindow.Hide();
    }

    public InappSpecialOffer(string price, SpecialOfferConfig config)
    {
        ProductId = config.Id;
        DefaultPrice = price;
        
        _minGoldPrize = config.MinimumGold;
        _goldMultiplier = config.GoldMultiplier;
        GemsPrize = config.Gems;
        Discount = config.Discount;
        UpgradesUp = config.UpgradesUp;
        ExtraSlots = config.ExtraSlots;
        Boxes = config.Boxes;
    }

    public InappSpecialOffer(string productId, string defaultPrice, int minGoldPrize, float goldMultiplier, int gemsToAdd, float discount, int upgradesUp, int extraSlots, int boxes)
    {
        ProductId = productId;
        DefaultPrice = defaultPrice;
        _minGoldPrize = minGoldPrize;
        _goldMultiplier = goldMultiplier;
        GemsPrize = gemsToAdd;
        Discount = discount;
        UpgradesUp = upgradesUp;
        ExtraSlots = extraSlots;
        Boxes = boxes;
    }
}
