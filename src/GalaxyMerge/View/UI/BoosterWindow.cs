using System;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using Swift.Ads;
using UnityEngine.UI;

namespace GalaxyMerge.View.UI
{
    /// <summary>
    /// Opened by tapping a flying booster; ActivationButton activates it for a rewarded ad.
    /// </summary>
    public class BoosterWindow : Window
    {
        public Button ActivationButton;

        private BoosterConfig _config;

        protected override Type GetWindowType() => typeof(BoosterWindow);

        public void Show(BoosterConfig config)
        {
            // Kept for the ad callback, which arrives later.
            _config = config;
            Show();
        }

        public void OnActivationClick()
        {
            // The booster is read from _config when the ad ends, so a Show with another config in
            // between changes which booster is activated.
            Ad.Show(AdType.Rewarded, AdPlaces.TimeBooster, OnRewShown);
        }

        /// <summary>
        /// Only a fully watched ad activates the booster and closes the window.
        /// </summary>
        public void OnRewShown(bool finished)
        {
            if (!finished) return;
            BoosterController.Instance.ActivateBooster(_config);
            Hide();
        }
    }
}
