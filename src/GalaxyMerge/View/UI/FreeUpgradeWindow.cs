/*
 * Offers a one-step aircraft upgrade paid either with gems or with a finished rewarded ad. Show
 * stores the aircraft pair, fills both sprites and the gem price, and dims whichever payment is
 * unavailable. Either payment ends in DoUpgrade, which swaps the pending aircraft and hides the
 * payment controls. Closing the window places the pending aircraft in an empty slot and re-enables
 * merge dragging, so if nothing was paid the player gets the original aircraft back.
 */
using System;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Utils;
using SwiftGoogleSheetParser;
using Swift.Ads;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace GalaxyMerge.View.UI
{
    public class FreeUpgradeWindow : Window
    {
        [SerializeField] private Image _currentAircraftImage;
        [SerializeField] private SpriteRenderer _upgradedAircraftImage;
        [SerializeField] private Button _gemButton;
        [SerializeField] private Button _adButton;
        [SerializeField] private TMP_Text _priceText;

        /// <summary>
        /// Aircraft placed when the window closes: it starts as the shown aircraft, becomes the
        /// upgraded one after payment, and is cleared once placed so a second hide adds nothing.
        /// </summary>
        private AircraftConfig _current = null;
        private AircraftConfig _upgraded = null;
        protected override Type GetWindowType()
        {
            return typeof(FreeUpgradeWindow);
        }

        public void Show(AircraftConfig current, AircraftConfig upgraded)
        {
            _current = current;
            _upgraded = upgraded;
            
            _currentAircraftImage.sprite = AircraftController.Instance.GetPrefab(current).SmallSprite;
            _upgradedAircraftImage.sprite = AircraftController.Instance.GetPrefab(upgraded).BigSprite;

            // The gem button is only dimmed and stays clickable, so OnUpgradeForGemsClick checks
            // the balance again before charging.
            _gemButton.image.SetAlpha(CanUpgradeForGems() ? 1 : 0.35f);
            _adButton.image.SetAlpha(GlobalController.Instance.AdsAreReady() ? 1 : 0.35f);
            _adButton.interactable = GlobalController.Instance.AdsAreReady();
            _priceText.text = GlobalConfigManager.Main.FreeUpgradeGemPrice.ToString();
            // Restores the controls that DoUpgrade hides; without this, the next Show after an
            // upgrade would open with no payment buttons.
            _currentAircraftImage.gameObject.SetActive(true);
            _adButton.gameObject.SetActive(true);
            _gemButton.gameObject.SetActive(true);
            
            Show();
        }

        private bool CanUpgradeForGems()
        {
            return ShopManager.Instance.Gems >= GlobalConfigManager.Main.FreeUpgradeGemPrice;
        }

        public void OnUpgradeForGemsClick()
        {
            if (CanUpgradeForGems())
            {
                ShopManager.Instance.Gems -= GlobalConfigManager.Main.FreeUpgradeGemPrice;
                ShopManager.Instance.SaveProfile();
                DoUpgrade();
            }
        }

        public void OnUpgradeForAdClick()
        {
            Ad.Show(AdType.Rewarded, AdPlaces.FreePlaneUpgrade, AdsUpgrade);
        }
        
        protected override void OnHide()
        {
            base.OnHide();
            if (_current != null)
            {
                AircraftController.Instance.AddAircraftToEmptySlot(_current, true, BoxConfigManager.Instance.GetById("MarketBox"),1);
                
                _current = null;
            }

            AircraftController.Instance.Merger.CanDrag = true;
        }

        public void AdsUpgrade(bool finished)
        {
            // Only a fully watched ad upgrades; a skipped or failed ad leaves the original
            // aircraft pending.
            if (finished)
            {
                Debug.Log("Upgrade for ads successful");
                DoUpgrade();
            }
        }

        private void DoUpgrade()
        {
            // Only the pending aircraft changes here; OnHide does the actual placement.
            _current = _upgraded;

            _currentAircraftImage.gameObject.SetActive(false);
            _adButton.gameObject.SetActive(false);
            _gemButton.gameObject.SetActive(false);
        }
    }
}
