/*
 * Kinds of in-app purchase.
 */
namespace GalaxyMerge.Configs
{
    public enum InappType
    {
        Gems,
        NoAds,
        SpecialOffer,
        Subscription
    }
}
