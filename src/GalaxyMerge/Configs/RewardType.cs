namespace GalaxyMerge.Configs
{
    /// <summary>
    /// What a daily login day gives.
    /// </summary>
    public enum RewardType
    {
        Booster,
        Box,
        Gems,
        Credits
    }
}
