namespace GalaxyMerge.Controllers
{
    /// <summary>
    /// The local notifications scheduled while the game is paused. Stored in the profile by value.
    /// </summary>
    public enum NotificationType
    {
        /// <summary>
        /// Stored by value, so new types go at the end; reordering changes what saved values mean.
        /// </summary>
        ComeBack,
        GatheredGold,
        ProtectTheGalaxy
    }
}
