/*
 * Creates a merge item of a given level, placed in the given slot.
 */
namespace SwiftMerger
{
    public interface IMergingItemsFactory
    {
        IMergeItem Create(int level, SlotInfo slot);
    }
}
