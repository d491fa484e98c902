/*
 * Callbacks for merges, slot changes, returns to a slot and activation, whose outcome comes back
 * through success, plus selling and unlocking an item.
 */
namespace SwiftMerger
{
    public interface IMergerListener
    {
        void OnItemsMerged(IMergeItem a, IMergeItem b);
        void OnItemSlotChanged(IMergeItem item, SlotInfo oldSlot, SlotInfo newSlot);
        void OnItemActivated(IMergeItem item, out bool success);
        void OnItemReturnedToSlot(IMergeItem item);

        void SellItem(IMergeItem item);
        bool CanSell(IMergeItem item);

        void Unlock(IMergeItem item);
    }
}
