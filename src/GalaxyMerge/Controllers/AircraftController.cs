using System.Collections.Generic;
using GalaxyMerge.Behaviours;
using GalaxyMerge.Configs;
using GalaxyMerge.Managers;
using GalaxyMerge.Utils;
using SwiftMerger;
using UnityEngine;

namespace GalaxyMerge.Controllers
{
    /// <summary>
    /// Owns the aircraft: those on the merge board (Aircrafts) and those fighting
    /// (ActiveAircrafts). It answers the merge board as its listener and item factory.
    /// </summary>
    public class AircraftController : BehaviourController<AircraftBehaviour, AircraftConfig, AircraftController>,
        IMergerListener, IMergingItemsFactory
    {
        [SerializeField] private CameraAnchor _cameraAnchor;
        [SerializeField] private int _maxFightingAircraftsAmount = 5;

        public List<AircraftBehaviour> Aircrafts { get; } = new List<AircraftBehaviour>();

        public List<AircraftBehaviour> ActiveAircrafts { get; } = new List<AircraftBehaviour>();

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

        /// <summary>
        /// Places amount aircraft of config on free board slots, boxed in dropConfig. Returns
        /// whether any was placed.
        /// </summary>
        public bool AddAircraftToEmptySlot(AircraftConfig config, bool isBoost, BoxConfig dropConfig, int amount)
        {
            return false;
        }

        public bool HasFreeSlots()
        {
            return Merger.GetFreeSlotAmount() > 0;
        }

        /// <summary>
        /// Gives every fighting aircraft its place in the formation.
        /// </summary>
        public void AssignAircraftSlots()
        {
        }

        /// <summary>
        /// Reapplies the configs and upgrades to the aircraft after an upgrade.
        /// </summary>
        public void UpdateConfigs()
        {
        }

        public IMergeItem Create(int level, SlotInfo slot)
        {
            var aircraft = PickFromPool(AircraftConfigManager.Instance.GetByLevel(level));
            aircraft.Slot = slot;
            Aircrafts.Add(aircraft);
            return aircraft;
        }

        public void OnItemsMerged(IMergeItem a, IMergeItem b)
        {
        }

        public void OnItemSlotChanged(IMergeItem item, SlotInfo oldSlot, SlotInfo newSlot)
        {
        }

        public void OnItemActivated(IMergeItem item, out bool success)
        {
            success = false;
        }

        public void OnItemReturnedToSlot(IMergeItem item)
        {
        }

        public void SellItem(IMergeItem item)
        {
        }

        public bool CanSell(IMergeItem item)
        {
            return false;
        }

        public void Unlock(IMergeItem item)
        {
        }
    }
}
