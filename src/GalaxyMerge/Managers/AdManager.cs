using GalaxyMerge.Profile;
using Swift.Ads;
using UnityEngine;

namespace GalaxyMerge.Managers
{
    /// <summary>
    /// Sets up the ads and decides when an interstitial may play.
    /// </summary>
    public class AdManager : SingletonBehaviour<AdManager>
    {
        [SerializeField] private AdsConfig _adsConfig;

        /// <summary>
        /// Not saved, so the count starts again each session.
        /// </summary>
        private int _shopCloses;

        private void Start()
        {
            Ad.Init(new AdmobAdProvider(), _adsConfig, AdsDisabled);
        }

        /// <summary>
        /// Counts the calls and allows every ShopOpensToShowInterstitial-th one, never when ads are
        /// removed or the player is subscribed.
        /// </summary>
        public bool ShowInt()
        {
            if (AdsDisabled())
            {
                return false;
            }

            // With a threshold of 3, the 3rd, 6th and every further third call return true. At 1
            // or below, every call does.
            _shopCloses++;
            if (_shopCloses < GlobalConfigManager.Main.ShopOpensToShowInterstitial)
            {
                return false;
            }

            _shopCloses = 0;
            return true;
        }

        private bool AdsDisabled()
        {
            return AdsData.Data.adsDisabled || GlobalData.IsSubscribed();
        }
    }
}
