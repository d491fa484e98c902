/*
 * Shows the damage booster's remaining time as a fill bar and a minutes:seconds timer, and lets
 * the player extend it with gems or a rewarded ad. Init subscribes FillBar to the manager's
 * time-change event, so the display follows the manager's time. Both purchase paths go through
 * AddTime, whose coroutine adds the time to the manager over about a second while animating the
 * bar, then saves and raises OnTimeAdded. If time was added while the window was open, OnHide
 * shows the current multiplier as a side-bar message.
 */
using System;
using System.Collections;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.UI;
using GalaxyMerge.Utils;
using SwiftGoogleSheetParser;
using Swift.Ads;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Vector3 = UnityEngine.Vector3;

namespace GalaxyMerge.View.UI
{
    public class DamageBoosterWindow : Window
    {
        public event Action OnTimeAdded;
        public GameObject GemButton;

        [SerializeField] private TextMeshProUGUI _firstMultiplierText;
        [SerializeField] private TextMeshProUGUI _secondMultiplierText;
        
        [SerializeField] private Image _damageBar;
        [SerializeField] private TMP_Text _timer;
        [SerializeField] private TMP_Text _gemPrice;

        private bool _timeAdded;
 
        private Button _upgradeForAdButton;
        
        /// <summary>
        /// Time in seconds that fills the bar; Init replaces the default 120 with the configured
        /// value, so 60 seconds against 120 fills half the bar.
        /// </summary>
        private float x3start = 120;

        protected override Type GetWindowType() => typeof(DamageBoosterWindow);

        protected override void Init()
        {
            base.Init();

            _damageBar.fillAmount = 0;

            DamageBoosterManager.Instance.OnDamageBoosterTimeChange += FillBar;

            x3start = GlobalConfigManager.Main.DamageBoosterMultiplyTime;
            _timer.text = "0:00";
            _gemPrice.text = GlobalConfigManager.Main.DamageBoosterGemPrice.ToString();
            
            // The ad button is found by its GameObject name, so renaming it in the hierarchy
            // leaves _upgradeForAdButton unset.
            foreach (var button in gameObject.GetComponentsInChildren<Button>())
            {
                if (button.gameObject.name == "upgradeForAdButton")
                {
                    _upgradeForAdButton = button;
                    break;
                }
            }
        }

        protected override void OnShow()
        {
            base.OnShow();
            
            // While no ad is ready, the ad button is dimmed to 35% alpha and disabled.
            _upgradeForAdButton.image.SetAlpha(GlobalController.Instance.AdsAreReady() ? 1f : 0.35f);
            _upgradeForAdButton.interactable = GlobalController.Instance.AdsAreReady();

            // Subscribers see 3 and 4 as the multiplier labels, others 2 and 3.
            _firstMultiplierText.text = GlobalData.IsSubscribed() ? "3" : "2";
            _secondMultiplierText.text = GlobalData.IsSubscribed() ? "4" : "3";
        }

        // Инкремент шкалы
        private void FillBar()
        {
            var timer = DamageBoosterManager.Instance.CurrentTime;
            _damageBar.fillAmount = timer / x3start;
            // The time is rounded up to whole seconds; 59.2 seconds left shows 1:00.
            var minutes = Mathf.CeilToInt(timer) / 60;
            var seconds = Mathf.CeilToInt(timer) % 60;

            // Seconds under 10 get a leading zero, so 65 seconds reads 1:05.
            _timer.text = seconds >= 10 ? $"{minutes}:{seconds}" : $"{minutes}:0{seconds}";
        
            if (timer <= 0)
                _timer.text = "0:00";
        }

        private bool CanBuyForGems()
        {
            return ShopManager.Instance.Gems >= (long)GlobalConfigManager.Main.DamageBoosterGemPrice;
        }
    
        public void OnBuyForGemsClick()
        {
            if (CanBuyForGems())
            {
                // The gems are deducted and the profile saved before the time is added; with too
                // few gems the click does nothing.
                ShopManager.Instance.Gems -= GlobalConfigManager.Main.DamageBoosterGemPrice;
                
                ShopManager.Instance.SaveProfile();
                
                AddTime(GlobalConfigManager.Main.DamageBoosterGemTime);
            }
        }
        public void OnBuyForAdClick()
        {
            Ad.Show(AdType.Rewarded, AdPlaces.DamageBooster, AdsUpgrade);
        }
        public void AdsUpgrade(bool finished)
        {
            // Only a fully watched ad grants time.
            if (finished)
            {
                AddTime(GlobalConfigManager.Main.DamageBoosterAdTime);
            }
        }

        private void AddTime(float timeToAdd)
        {
            _timeAdded = true;
            
            StartCoroutine(AddTimeCoroutine(timeToAdd));
        }

        protected override void OnHide()
        {
            base.OnHide();
            
            // Set by AddTime, so the multiplier message shows once for an opening that added time;
            // it is then reset.
            if (_timeAdded)
            {
                int multiplier = DamageBoosterManager.Instance.CurrentMultiplier;
            
                SideBarMessage.Instance.ShowMessage($"X{multiplier}", 3f, 140f);
                
                _timeAdded = false;
            }
        }

        private IEnumerator AddTimeCoroutine(float timeToAdd)
        {
            var timer = DamageBoosterManager.Instance.CurrentTime;
            float time = timeToAdd;
            
            // Each frame adds timeToAdd × deltaTime, so any amount arrives over about one second:
            // 30 seconds at 60 fps adds 0.5 per frame.
            while (time > 0)
            {
                timer += timeToAdd * Time.deltaTime;
                
                DamageBoosterManager.Instance.CurrentTime += timeToAdd * Time.deltaTime;

                time -= timeToAdd * Time.deltaTime;
                
                // The local copy drives the bar while time is added, instead of reading it back
                // from the manager.
                _damageBar.fillAmount = timer / x3start;
                
                yield return null;
            }
            
            DamageBoosterManager.Instance.SaveProfile();
            
            yield return new WaitForSeconds(0.5f);
            
            OnTimeAdded?.Invoke();
        }
    }
}
