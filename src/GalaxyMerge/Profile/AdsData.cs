/*
 * Keeps the saved ads flag as a profile section. When no stored copy exists, the default leaves
 * ads enabled.
 */
using System;

namespace GalaxyMerge.Profile
{
    public class AdsData : ProfileNode<AdsData.AdsDataContainer, AdsData>
    {
        public override AdsDataContainer GetDefaultData()
        {
            return new AdsDataContainer
            {
                adsDisabled = false
            };
        }

        [Serializable]
        public class AdsDataContainer
        {
            public bool adsDisabled;
        }
    }
}
