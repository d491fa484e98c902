/*
 * Kinds of upgrade: damage or an aircraft gold discount.
 */
namespace GalaxyMerge.Configs
{
    public enum UpgradeType
    {
        Damage,
        AircraftGoldDiscount
    }
}
