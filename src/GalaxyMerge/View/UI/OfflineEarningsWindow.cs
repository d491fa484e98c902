/*
 * Shows the gold earned while the game was closed, credits it at once and lets the player multiply
 * it once, either by paying gems or by watching a rewarded ad. Show fills the labels, applies the
 * base amount through ApplyBonus and starts a counting animation that also fills a slider toward
 * the offline cap. A successful payment goes through DoubleAmount to DoublingAnim, which animates
 * to the multiplied total and credits only the difference, so the base part is not credited again.
 * When no ad is ready, tap-to-close is held back for a few seconds while the ad button is polled.
 */
using System;
using System.Collections;
using System.Numerics;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.Utils;
using SwiftGoogleSheetParser;
using Swift.Ads;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GalaxyMerge.View.UI
{
    public class OfflineEarningsWindow : Window
    {
        [SerializeField] private float _bounceAnimTime = 0.5f;
        [SerializeField] private float _windowLockIfNoAds = 5f;
        [SerializeField] private Button _adDoubleButton;
        [SerializeField] private Button _gemsDoubleButton;
        [SerializeField] private GameObject _tapToCloseGO;
        [SerializeField] private TextMeshProUGUI _amountText;
        [SerializeField] private TextMeshProUGUI _gemDoublePriceText;
        [SerializeField] private TextMeshProUGUI _gemDoubleMultiplierText;
        [SerializeField] private AnimationCurve _bounceCurve;
        [SerializeField] private Slider _earningsSlider;
        [SerializeField] private TMP_Text _maxHoursText;
        [SerializeField] private TMP_Text _maxEarningsText;

        private BigInteger _amount;
        private BigInteger _maxAmount;
        /// <summary>
        /// Set once either multiplication runs; both click handlers return early after that, so
        /// only one multiplication happens per Show.
        /// </summary>
        private bool _doubled;

        private float _disabledButtonAlpha = 0.35f;

        protected override Type GetWindowType()
        {
            return typeof(OfflineEarningsWindow);
        }

        public void Show(BigInteger amount, BigInteger maxAmount)
        {
            _gemDoublePriceText.text = GlobalConfigManager.Main.OfflineEarningsGemDoublePrice.ToString();
            _gemDoubleMultiplierText.text = "x " + GlobalConfigManager.Main.OfflineEarningsGemDoubleMultiplier;

            // Only the alpha reflects whether the player can afford it; the button stays clickable
            // and OnDoubleForGemsClick repeats the balance check.
            _gemsDoubleButton.image
                    .SetAlpha(ProfileNode<ShopData.ShopDataContainer, ShopData>.Data.Gems.GetValue() >= GlobalConfigManager.Main.OfflineEarningsGemDoublePrice
                        ? 1
                        : _disabledButtonAlpha);

            _doubled = false;
            _gemsDoubleButton.gameObject.SetActive(true);
            _adDoubleButton.gameObject.SetActive(true);

            _amount = amount;

            // The base amount is credited and saved here, before any doubling, so closing the
            // window keeps it.
            ApplyBonus();
            _maxAmount = maxAmount;
            _maxHoursText.text = GlobalConfigManager.Main.OfflineEarningsMaxHours + "h";

            // Subscribers see a fixed 5 hour label in place of the configured maximum; only the
            // label changes here.
            if (GlobalData.IsSubscribed())
            {
                var subscriberMaxHours = 5;
                _maxHoursText.text = subscriberMaxHours + "h";
            }

            _maxEarningsText.text = maxAmount.ToPrettyString();
            _amountText.text = amount.ToFracturedPrettyString();
            _amountText.transform.localScale = Vector3.one;
            Show();
            StartCoroutine(EarningsAnim(0, amount));
            print(amount);

            SoundManager.Instance.PlaySound("goldLogin");
            
            _adDoubleButton.image
                .SetAlpha(GlobalController.Instance.AdsAreReady() ? 1 : _disabledButtonAlpha);
            _adDoubleButton.interactable = GlobalController.Instance.AdsAreReady();
            
            _tapToCloseGO.SetActive(true);

            if (!GlobalController.Instance.AdsAreReady())
            {
                StartCoroutine(LockExit());
            }
        }

        /// <summary>
        /// Hides tap-to-close for up to _windowLockIfNoAds seconds and checks once per second
        /// whether an ad has become ready. If one has, the ad button is enabled and closing is
        /// restored early. With the default of 5, closing returns after at most five one-second
        /// waits.
        /// </summary>
        private IEnumerator LockExit()
        {
            float t = 0f;
            var adsReady = GlobalController.Instance.AdsAreReady();
            _tapToCloseGO.SetActive(false);
            while (t < _windowLockIfNoAds)
            {
                yield return new WaitForSeconds(1);
                t++;
                if (GlobalController.Instance.AdsAreReady())
                {
                    _adDoubleButton.image.SetAlpha(1);
                    _adDoubleButton.interactable = true;
                    _tapToCloseGO.SetActive(true);
                    break;
                }
            }

            // Restores closing after the full wait when no ad became ready.
            _tapToCloseGO.SetActive(true);
            yield return null;
        }

        public void OnDoubleForGemsClick()
        {
            if (_doubled)
            {
                return;
            }

            if (ProfileNode<ShopData.ShopDataContainer, ShopData>.Data.Gems.GetValue() >= GlobalConfigManager.Main.OfflineEarningsGemDoublePrice)
            {
                // Gems are charged before the multiplication starts, and the profile is saved
                // after it.
                ShopManager.Instance.Gems -= GlobalConfigManager.Main.OfflineEarningsGemDoublePrice;
                DoubleAmount(GlobalConfigManager.Main.OfflineEarningsGemDoubleMultiplier);
                ShopManager.Instance.SaveProfile();
            }
        }

        public void OnDoubleForAdClick()
        {
            if (_doubled)
            {
                return;
            }

            Ad.Show(AdType.Rewarded, AdPlaces.Timewarp, OnRewShown);
        }

        public void OnRewShown(bool finished)
        {
            if (!finished) return;
            // A finished rewarded ad always doubles, whatever the configured gem multiplier is.
            DoubleAmount(2);
        }

        protected override void OnHide()
        {
            base.OnHide();
        }

        private void ApplyBonus()
        {
            ShopManager.Instance.Gold += _amount;
            GoldEarningController.Instance.AddTotalGold(_amount);

            GlobalController.Instance.SaveProfile();
        }

        private void DoubleAmount(int multiplier)
        {
            _doubled = true;
            // Passes the full multiplied total, for example 100 × 3 = 300; DoublingAnim works out
            // the extra part to credit.
            StartCoroutine(DoublingAnim(_amount * multiplier));
            _gemsDoubleButton.gameObject.SetActive(false);
            _adDoubleButton.gameObject.SetActive(false);
        }

        private IEnumerator EarningsAnim(BigInteger from, BigInteger to)
        {
            float duration = 1.5f;
            float dt = Time.deltaTime;
            // The step size is fixed from the first frame's deltaTime. With 1.5 s and 0.02 s
            // frames, the loop runs 75 times and adds (to - from) / 75 each frame, so the frame
            // count does not depend on later frame times.
            var step = (to - from).DivideByFloat(duration / dt, 1000);

            while (duration > 0)
            {
                _amountText.text = from.ToFracturedPrettyString();
                from += step;
                duration -= dt;

                // The slider shows the running total as a fraction of the offline maximum stored
                // in Show.
                _earningsSlider.value = from.DivideFloat(_maxAmount, 1000);
                yield return null;
            }

            // Snaps the label to the exact target, since the summed steps may not land on it.
            _amountText.text = to.ToFracturedPrettyString();
        }

        private IEnumerator DoublingAnim(BigInteger newAmount)
        {
            StartCoroutine(EarningsAnim(_amount, newAmount));
            // The animation already has the old amount, so only crediting changes here. _amount
            // becomes the extra part, for example 300 - 100 = 200, and ApplyBonus adds 200 to the
            // 100 credited in Show, for 300 in total.
            _amount = newAmount - _amount;
            ApplyBonus();

            var textTransform = _amountText.transform;

            yield return null;
            textTransform.localScale = Vector3.one;
        }
    }
}
