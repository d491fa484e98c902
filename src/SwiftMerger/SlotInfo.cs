using System;

namespace SwiftMerger
{
    /// <summary>
    /// Position of an item on the merge board: the index of its slot in MergeController's slot
    /// list. Saved with the aircraft.
    /// </summary>
    [Serializable]
    public class SlotInfo
    {
        /// <summary>
        /// Must lie within the slot list; GetSlotPosition indexes it unchecked.
        /// </summary>
        public int Index;
    }
}
