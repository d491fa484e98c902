using System.Collections.Generic;
using GalaxyMerge.Behaviours;
using GalaxyMerge.Configs;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.Utils;
using GalaxyMerge.View.UI;
using SwiftMerger;
using UnityEngine;

namespace GalaxyMerge.Controllers
{
    /// <summary>
    /// Owns the aircraft: those on the merge board (Aircrafts) and those fighting
    /// (ActiveAircrafts). It answers the merge board as its listener and item factory and keeps
    /// AircraftData's states in step with the board; a state is found by its slot.
    /// </summary>
    public class AircraftController : BehaviourController<AircraftBehaviour, AircraftConfig, AircraftController>,
        IMergerListener, IMergingItemsFactory, IGlobalControllerListener
    {
        /// <summary>
        /// BoosterController uses 60, so the aircraft update before the boosters.
        /// </summary>
        [SerializeField] private int _updateOrder = 50;
        [SerializeField] private CameraAnchor _cameraAnchor;
        /// <summary>
        /// OnItemActivated refuses activation once this many aircraft fight.
        /// </summary>
        [SerializeField] private int _maxFightingAircraftsAmount = 5;
        /// <summary>
        /// Distance between neighbours in the fighting row.
        /// </summary>
        [SerializeField] private float _formationSpacing = 1.2f;

        public List<AircraftBehaviour> Aircrafts { get; } = new List<AircraftBehaviour>();

        public List<AircraftBehaviour> ActiveAircrafts { get; } = new List<AircraftBehaviour>();

        public int UpdateOrder => _updateOrder;

        /// <summary>
        /// Arranges the fighting aircraft.
        /// </summary>
        public CameraAnchor CameraAnchor => _cameraAnchor;

        public int MaxFightingAircraftsAmount => _maxFightingAircraftsAmount;

        /// <summary>
        /// The merge board; the same object as MergeController.Instance.
        /// </summary>
        public MergeController Merger => MergeController.Instance;

        public override List<AircraftConfig> GetConfigs()
        {
            return AircraftConfigManager.Instance.Items;
        }

        public void Init(GlobalController controller)
        {
            // This controller serves the board both as its listener and as its item factory.
            Merger.Init(this, this);
        }

        /// <summary>
        /// Puts the saved aircraft back on the board.
        /// </summary>
        public void Prepare()
        {
            foreach (var state in AircraftData.Data.AircraftStates)
            {
                var aircraft = (AircraftBehaviour)Merger.AddItem(state.Level, state.Slot);
                // Fighting aircraft are only listed here; the row is laid out once after the loop.
                if (state.IsFighting)
                {
                    aircraft.IsActivated = true;
                    ActiveAircrafts.Add(aircraft);
                }
            }

            // Positions depend on the count of fighting aircraft, so the layout waits until all
            // are listed.
            AssignAircraftSlots();
        }

        /// <summary>
        /// Hands out the boxes that found no free slot, one per free slot.
        /// </summary>
        public void DoUpdate()
        {
            // At most one box per frame; the rest come on later frames while slots stay free.
            if (GlobalData.Data.NotClaimedBoxes > 0 && HasFreeSlots())
            {
                // The free level comes from the config of the highest unlocked level.
                var level = AircraftConfigManager.Instance.GetByLevel(ShopData.Data.HighestAircraftLevel).FreeAircraft;
                // Arrives boxed as a GoldBox.
                AddAircraftToEmptySlot(AircraftConfigManager.Instance.GetByLevel(level), true, BoxConfigManager.Instance.GetById("GoldBox"), 1);
                // Counted down and saved only after the aircraft is placed.
                GlobalData.Data.NotClaimedBoxes--;
                GlobalData.Save();
            }
        }

        public void SaveProfile()
        {
            AircraftData.Save();
        }

        /// <summary>
        /// Click handler of the merge board's buy button: buys the suggested aircraft for gold.
        /// </summary>
        public void OnBuyClick()
        {
            var config = ShopManager.Instance.GetSuggestedToBuyAircraft();
            var price = AircraftData.GetCurrentGoldPrice(config);
            // Every condition is checked before any gold is taken.
            if (!Merger.CanBuySuggested || !HasFreeSlots() || ShopManager.Instance.Gold < price)
            {
                return;
            }

            ShopManager.Instance.Gold -= price;
            // Raises the next price of this level after the current one is paid.
            AircraftData.UpgradeAircraftPrice(config);
            AddAircraftToEmptySlot(config, false, null, 1);
        }

        /// <summary>
        /// Places amount aircraft of config on free board slots, boxed when dropConfig is given.
        /// Returns whether any was placed.
        /// </summary>
        public bool AddAircraftToEmptySlot(AircraftConfig config, bool isBoost, BoxConfig dropConfig, int amount)
        {
            var placed = false;
            // Stops when the board fills, so fewer than amount may be placed.
            for (var i = 0; i < amount && HasFreeSlots(); i++)
            {
                var slot = Merger.GetFreeSlot();
                var aircraft = (AircraftBehaviour)Merger.AddItem(config.Level, slot);
                // A boxed aircraft can neither fight nor be sold until its box is opened.
                aircraft.SetBoxActive(dropConfig != null);
                OnNewAircraft(config, slot);
                placed = true;
            }

            return placed;
        }

        public bool HasFreeSlots()
        {
            return Merger.GetFreeSlotAmount() > 0;
        }

        /// <summary>
        /// Gives every fighting aircraft its place in the formation: a row centred on the
        /// CameraAnchor, which carries them as the merge area slides.
        /// </summary>
        public void AssignAircraftSlots()
        {
            for (var i = 0; i < ActiveAircrafts.Count; i++)
            {
                var aircraft = ActiveAircrafts[i];
                // Parented to the anchor so the row moves with it.
                aircraft.CachedTransform.SetParent(_cameraAnchor.transform);
                // Centred row: with 3 aircraft and spacing 1.2 the x offsets are -1.2, 0 and 1.2;
                // with 2 they are -0.6 and 0.6.
                aircraft.FormationPosition = new Vector3((i - (ActiveAircrafts.Count - 1) / 2f) * _formationSpacing, 0f, 0f);
                DebugDamageInfo.Instance.AddPlane(aircraft);
            }
        }

        /// <summary>
        /// The aircraft read their damage (AircraftBehaviour.GetDPS) at every shot; this refreshes
        /// the developer overlay and the suggested aircraft's price, which a discount changes.
        /// </summary>
        public void UpdateConfigs()
        {
            DebugDamageInfo.Instance.UpdatePlanes();
            ShopManager.Instance.UpdateSuggestedAircraft();
        }

        public IMergeItem Create(int level, SlotInfo slot)
        {
            // The pool hands the instance out active.
            var aircraft = PickFromPool(AircraftConfigManager.Instance.GetByLevel(level));
            aircraft.Slot = slot;
            Aircrafts.Add(aircraft);
            return aircraft;
        }

        public void OnItemsMerged(IMergeItem a, IMergeItem b)
        {
            // The result is one level above a's level.
            var config = AircraftConfigManager.Instance.GetByLevel(a.Level + 1);
            // Read before the removals; the result takes b's slot.
            var slot = b.Slot;
            RemoveAircraft((AircraftBehaviour)a);
            RemoveAircraft((AircraftBehaviour)b);
            // Both old aircraft and their states are removed before the new one takes the slot.
            Merger.AddItem(config.Level, slot).StartMergeAnimation();
            OnNewAircraft(config, slot);
        }

        public void OnItemSlotChanged(IMergeItem item, SlotInfo oldSlot, SlotInfo newSlot)
        {
            // States are matched by slot index, so the state has to move with its aircraft.
            GetState(oldSlot).Slot = newSlot;
        }

        /// <summary>
        /// Succeeds for an unboxed aircraft while fewer than MaxFightingAircraftsAmount fight.
        /// </summary>
        public void OnItemActivated(IMergeItem item, out bool success)
        {
            var aircraft = (AircraftBehaviour)item;
            // Boxed aircraft never fight; the cap counts ActiveAircrafts.
            success = !aircraft.BoxIsActive() && ActiveAircrafts.Count < MaxFightingAircraftsAmount;
            if (success)
            {
                ActiveAircrafts.Add(aircraft);
                // Saved as fighting so that Prepare puts it back in the formation.
                GetState(item.Slot).IsFighting = true;
                AssignAircraftSlots();
            }
        }

        public void OnItemReturnedToSlot(IMergeItem item)
        {
            // Remove returns false for an aircraft that was not fighting; then nothing changes.
            if (ActiveAircrafts.Remove((AircraftBehaviour)item))
            {
                GetState(item.Slot).IsFighting = false;
                // Back under the board, off the camera anchor.
                item.Transform.SetParent(Merger.transform);
                DebugDamageInfo.Instance.RemovePlane((AircraftBehaviour)item);
                AssignAircraftSlots();
            }
        }

        /// <summary>
        /// Pays AircraftSellingPercentage of the aircraft's current gold price.
        /// </summary>
        public void SellItem(IMergeItem item)
        {
            var aircraft = (AircraftBehaviour)item;
            // Based on the level's current price, which grows with every purchase.
            ShopManager.Instance.Gold += AircraftData.GetCurrentGoldPrice(aircraft.Config)
                .MultiplyByFloat(GlobalConfigManager.Main.AircraftSellingPercentage);
            RemoveAircraft(aircraft);
        }

        public bool CanSell(IMergeItem item)
        {
            // Fighting and boxed aircraft cannot be sold.
            return !item.IsActivated && !((AircraftBehaviour)item).BoxIsActive();
        }

        public void Unlock(IMergeItem item)
        {
            ((AircraftBehaviour)item).OpenBox();
        }

        private AircraftState GetState(SlotInfo slot)
        {
            // The first state with this slot index; null when there is none.
            return AircraftData.Data.AircraftStates.Find(state => state.Slot.Index == slot.Index);
        }

        private void RemoveAircraft(AircraftBehaviour aircraft)
        {
            // The state is found by the aircraft's current slot, before the aircraft goes back to
            // the pool.
            AircraftData.Data.AircraftStates.Remove(GetState(aircraft.Slot));
            Aircrafts.Remove(aircraft);
            aircraft.ReturnToPool();
        }

        /// <summary>
        /// Records the new aircraft; a level above the highest one unlocks it first.
        /// </summary>
        private void OnNewAircraft(AircraftConfig config, SlotInfo slot)
        {
            // Only a new highest level opens the unlock window and sends the unlock event.
            if (config.Level > ShopData.Data.HighestAircraftLevel)
            {
                ShopData.Data.HighestAircraftLevel = config.Level;
                ShopData.Save();
                Window.Get<AircraftUnlockWindow>().Show(config);
                AnalyticsManager.Instance.SendEventUnlockPlane(config.Level);
            }

            // Runs for every new aircraft, whether or not its level is new.
            ShopManager.Instance.UnlockAircraft(config, slot);
        }
    }
}
