/*
 * Singleton that holds the gold and gem balances and the shop logic for aircraft. Init loads the
 * balances from ShopData and hooks SaveProfile to the controller's profile-save event, which
 * writes them back. Prepare builds the suggested-aircraft preview and re-runs it whenever boosters
 * change; unlocking an aircraft also refreshes it. DoUpdate is polled by the controller: about
 * once a second it refreshes ad readiness, and after the configured interval it drops a free
 * aircraft into an empty slot. Purchasability rules are derived from the highest aircraft level
 * reached.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using GalaxyMerge.Behaviours;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Model;
using GalaxyMerge.Profile;
using GalaxyMerge.Utils;
using GalaxyMerge.View;
using GalaxyMerge.View.UI;
using Swift.Ads;
using SwiftGoogleSheetParser;
using SwiftMerger;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using Random = UnityEngine.Random;

namespace GalaxyMerge.Managers
{
    public class ShopManager : SingletonBehaviour<ShopManager>, IGlobalControllerListener
    {
        [SerializeField] 
        private int _updateOrder = 60;

        [Space(10), SerializeField]
        private TextMeshPro _suggestedAircraftPrice;
        [SerializeField]
        private Transform _suggestedAircraftContainer;
        
        public int UpdateOrder => _updateOrder;
        
        /// <summary>
        /// Raised after a free aircraft has been placed successfully by DoUpdate.
        /// </summary>
        public Action OnFreeDrop;

        private BigInteger _gold;
        public BigInteger Gold
        {
            get => _gold;
            set
            {
                // The event fires before the field is assigned, so a handler that reads Gold still
                // sees the old value. It does not fire when the value is unchanged.
                if (_gold != value) OnGoldAmountChanged?.Invoke(value);
                _gold = value;
            }
        }

        private BigInteger _gems;
        public BigInteger Gems
        {
            get => _gems;
            set
            {
                // Same ordering as Gold: handlers get the new value as an argument while Gems
                // still returns the old one.
                if (_gems != value) OnGemAmountChanged?.Invoke(value);
                _gems = value;
            }
        }

        public event Action<BigInteger> OnGoldAmountChanged;
        public event Action<BigInteger> OnGemAmountChanged;

        private AircraftBehaviour _currentSuggestedAircraft;
        /// <summary>
        /// Time.time of the last ad-readiness refresh, used to throttle it to once per second.
        /// </summary>
        private float _lastFreeIconUpdate;
        private AircraftConfig _suggested;
        /// <summary>
        /// When false, DoUpdate skips free drops. The timer is not reset meanwhile, so a drop can
        /// happen on the first frame after it is set back to true.
        /// </summary>
        public bool GetFreeDrop = true;
        /// <summary>
        /// Time.time of the last free drop; SetLastFreeDropTime lets other code restart or shift
        /// the interval.
        /// </summary>
        private float _lastFreeDrop;

        public void Init(GlobalController controller)
        {
            Gold = ShopData.Data.Gold.GetValue();
            Gems = ShopData.Data.Gems.GetValue();
            
            controller.OnProfileSaved += SaveProfile;
        }

        public void Prepare()
        {
            UpdateSuggestedAircraft();
            BoosterController.Instance.OnBoostersUpdated += OnBoostersUpdated;
        }

        /// <summary>
        /// Needs the highest reached level to be at least 2, the aircraft-for-ad cooldown to have
        /// elapsed, and a loaded ad. For example, a cooldown of 300 with 200 seconds elapsed gives
        /// false.
        /// </summary>
        public bool IsVideoAdReady(AdType ad = AdType.Rewarded)
        {
            if (ShopData.Data.HighestAircraftLevel < 2) return false;

            if (ShopData.GetSecondsSince(ShopData.Data.LastAircraftForAdWatchTime) >
                GlobalConfigManager.Main.AircraftForAdCooldown &&
                Ad.IsAdReady(ad)
            ) return true;
            
            return false;
        }

        public void SetLastFreeDropTime(float time)
        {
            _lastFreeDrop = time;
        }

        public void DoUpdate()
        {
            if (Time.time - _lastFreeIconUpdate > 1f)
            {
                _lastFreeIconUpdate = Time.time;
                SetFreeIconActive(IsVideoAdReady());
            }

            // Drops only after the configured interval has passed and while the merger allows
            // dragging.
            if (Time.time - _lastFreeDrop > GlobalConfigManager.Main.FreeDropFrequency && AircraftController.Instance.Merger.CanDrag)
            {
                if (!GetFreeDrop) return;
                
                if (AircraftController.Instance.HasFreeSlots())
                {
                    // The config for the highest reached level names, through FreeAircraft, the
                    // level to give away. For example, highest 10 with FreeAircraft 7 drops a
                    // level-7 aircraft in the "FreeBox" box.
                    var id  = AircraftConfigManager.Instance.GetByLevel(ShopData.Data.HighestAircraftLevel).FreeAircraft;
                    if (AircraftController.Instance.AddAircraftToEmptySlot(AircraftConfigManager.Instance.GetByLevel(id), 
                        true, BoxConfigManager.Instance.GetById("FreeBox"), 1))
                    {
                        // The timer restarts only on successful placement, so a failed placement
                        // is retried on the next frame.
                        _lastFreeDrop = Time.time;
                        OnFreeDrop?.Invoke();
                    }
                }
            }
        }

        private void SetFreeIconActive(bool active)
        {
        }
        
        /// <summary>
        /// Returns the purchasable aircraft with the lowest current gold price. On a tie the
        /// earlier config is kept, and the result is null when none is purchasable.
        /// </summary>
        public AircraftConfig GetLowestCostAircraftForGold()
        {
            var price = BigInteger.Zero;
            var itemPrice = BigInteger.Zero;
            
            AircraftConfig item = null;
            
            var configs = AircraftConfigManager.Instance.Items;
            foreach (var config in configs)
            {
                if (IsAvailableForPurchaseForGold(config))
                {
                    itemPrice = AircraftData.GetCurrentGoldPrice(config);
                    if (item == null || itemPrice < price)
                    {
                        item = config;
                        price = itemPrice;
                    }
                }
            }
            
            return item;
        }
        
        /// <summary>
        /// Picks by highest level, not by price, among purchasable aircraft, and returns null if
        /// none qualifies. Once the highest reached level is 13 or more, candidates must also be at
        /// least 5 levels below it: highest 15 yields level 10, while highest 12 yields 8.
        /// </summary>
        public AircraftConfig GetHighestCostAircraftForGold()
        {
            var bestLevel = 0;

            var highest = ShopData.Data.HighestAircraftLevel;
            
            AircraftConfig item = null;
            
            var configs = AircraftConfigManager.Instance.Items;
            foreach (var config in configs)
            {
                if (IsAvailableForPurchaseForGold(config))
                {
                    var level = config.Level;
                    if (highest < 13 || highest - config.Level > 4)
                        if (level > bestLevel)
                        {
                            bestLevel = level;
                            item = config;
                        }
                }
            }
            
            return item;
        }

        public AircraftState UnlockAircraft(AircraftConfig config, SlotInfo info)
        {
            // The new state's Order is set to the count of saved aircraft states taken right after
            // saving, and the preview is then refreshed.
            var aircraft = AircraftData.SaveNewAircraft(config, info, false);
            aircraft.Order = AircraftData.Data.AircraftStates.Count;
            UpdateSuggestedAircraft();
            return aircraft;
        }

        public bool IsUnlocked(AircraftConfig config)
        {
            // Level 1 always counts as unlocked; any other level counts once it is at or below the
            // highest reached.
            return config.Level == 1 || config.Level <= ShopData.Data.HighestAircraftLevel;
        }
        
        public bool IsAvailableForPurchaseForGold(AircraftConfig config)
        {
            var highest = ShopData.Data.HighestAircraftLevel;
            // Level 1 is also sold while highest < 6; otherwise only levels at least 4 below the
            // highest qualify. For example, highest 5 allows only level 1, and highest 9 allows
            // levels 1–5.
            return (config.Level == 1 && highest < 6) || config.Level <= highest - 4;
        }
        
        public void OnBoostersUpdated(List<Booster> activeBoosters)
        {
            UpdateSuggestedAircraft();
            UpgradesWindow.Get<UpgradesWindow>().UpdateShopItems();
        }

        public void UpdateSuggestedAircraft()
        {
            AircraftConfig suggested = null;
            // The highest level's config names the level to suggest. A value of 0, or a level with
            // no config, falls back to level 1.
            var id = AircraftConfigManager.Instance.GetByLevel(ShopData.Data.HighestAircraftLevel).SuggestedAircraft;
            if (id == 0)
            {
                suggested = AircraftConfigManager.Instance.GetByLevel(1);
            }
            else suggested = AircraftConfigManager.Instance.GetByLevel(id);
            
            if (suggested == null)
            {
                suggested = AircraftConfigManager.Instance.GetByLevel(1);
            }
            
            // The label shows the current gold price of the suggested aircraft.
            _suggestedAircraftPrice.text = AircraftData.GetCurrentGoldPrice(suggested).ToPrettyString(false);
            
            // The previous preview goes back to the pool first, so only one preview exists at a
            // time.
            if (_currentSuggestedAircraft != null) _currentSuggestedAircraft.ReturnToPool();
            
            var aircraft = AircraftController.Instance.PickFromPool(suggested);
            aircraft.ChangeSortingOrder(false);
            _currentSuggestedAircraft = aircraft;
            aircraft.transform.SetParent(_suggestedAircraftContainer);
            aircraft.transform.localPosition = Vector3.zero;

            _suggested = suggested;
        }

        public void SaveProfile()
        {
            // Balances are stored as SerializedBigInteger, and the session time as a local-time
            // string, before ShopData is saved.
            ShopData.Data.Gold = new SerializedBigInteger(Gold);
            ShopData.Data.Gems = new SerializedBigInteger(Gems);

            ShopData.Data.LastSessionTime = DateTime.Now.ToString();
            ShopData.Save();
        }

        public AircraftConfig GetSuggestedToBuyAircraft()
        {
            // Builds the suggestion lazily if it has not been built yet.
            if (_suggested == null) UpdateSuggestedAircraft();
            return _suggested;
        }
    }
}
