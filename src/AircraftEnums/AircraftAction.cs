namespace AircraftEnums
{
    /// <summary>
    /// What an aircraft is doing; None is idle in its slot.
    /// </summary>
    public enum AircraftAction
    {
        /// <summary>
        /// CurrentAction checks Dragging first, then Fighting, then InBox, and returns None only
        /// when none of these hold.
        /// </summary>
        None,
        InBox,
        Dragging,
        Fighting
    }
}
