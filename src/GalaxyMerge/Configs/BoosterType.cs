/*
 * Kinds of booster effect; BoosterController.GetActiveBoosters returns only the running boosters
 * of the requested kind.
 */
namespace GalaxyMerge.Configs
{
    public enum BoosterType
    {
        AircraftGoldDiscount
    }
}
