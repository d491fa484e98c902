/*
 * A shop window with two tabs, aircraft and upgrades, each a ShopWindowPanel. Switching tabs hides
 * the other panel, rebuilds and shows the chosen one, and paints the inactive tab's button with
 * its disabled color. The window opens on the aircraft tab with merge dragging off and the
 * resource counters updated. On closing it hides both panels and may show an interstitial ad.
 */
using System;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GalaxyMerge.View.UI
{
    public class UpgradesWindow : Window
    {
        [SerializeField] private TMP_Text _creditsText;
        [SerializeField] private TMP_Text _gemsText;
        [SerializeField] private TMP_Text _freeSlotsText;
        [SerializeField] private GameObject _hangarIsFullGO;

        public event Action OnUpgradesPanelShown;
        public event Action OnUpgradesPanelHidden;

        /// <summary>
        /// Both panels are assigned in the scene and must be set before Init, which initializes
        /// them.
        /// </summary>
        public AircraftShopWindowPanel AircraftShopWindowPanel;
        public UpgradeShopWindowPanel UpgradeShopWindowPanel;

        public Button ShopButton;
        public Button UpgradesButton;

        private static bool _shown;

        protected override Type GetWindowType()
        {
            return typeof(UpgradesWindow);
        }

        public void ShowAircraftShop()
        {
            UpgradeShopWindowPanel.Hide();
            // Only the color of the button graphic changes, while the button itself is left
            // interactable.
            UpgradesButton.targetGraphic.color = UpgradesButton.colors.disabledColor;
            
            AircraftShopWindowPanel.SetItems();
            AircraftShopWindowPanel.Show();
            ShopButton.targetGraphic.color = ShopButton.colors.normalColor;
        }

        public void ShowUpgradesShop()
        {
            AircraftShopWindowPanel.Hide();
            ShopButton.targetGraphic.color = ShopButton.colors.disabledColor;
            
            UpgradeShopWindowPanel.SetItems();
            UpgradeShopWindowPanel.Show();
            UpgradesButton.targetGraphic.color = UpgradesButton.colors.normalColor;
            // Only the upgrades tab raises an event when it opens.
            OnUpgradesPanelShown?.Invoke();
        }

        protected override void Init()
        {
            base.Init();

            // The panels are initialized only here, after the window's own Init.
            AircraftShopWindowPanel.Init();
            UpgradeShopWindowPanel.Init();
        }

        protected override void OnShow()
        {
            base.OnShow();
            ShowAircraftShop();
            UpdateResourcesText();
            // Dragging is blocked through the merge controller while the window is open.
            SwiftMerger.MergeController.Instance.CanDrag = false;

            if (!_shown)
            {
                _shown = true;
            }
        }

        protected override void OnHide()
        {
            base.OnHide();
            AircraftShopWindowPanel.Hide();
            UpgradeShopWindowPanel.Hide();

            // The interstitial needs all three conditions: AdManager allows one, one is loaded,
            // and the free-upgrade window is not showing.
            if (SingletonBehaviour<AdManager>.Instance.ShowInt() && Swift.Ads.Ad.IsAdReady(Swift.Ads.AdType.Interstitial)&& !Window.Get<FreeUpgradeWindow>().IsShown)
            {
                Swift.Ads.Ad.Show(Swift.Ads.AdType.Interstitial, AdPlaces.Interstitial);
            }
        }

        public void UpdateResourcesText()
        {
            _gemsText.text = ShopManager.Instance.Gems.ToPrettyString();
            _creditsText.text = ShopManager.Instance.Gold.ToPrettyString();
            _freeSlotsText.text = SwiftMerger.MergeController.Instance.GetFreeSlotAmount().ToString();
            // The full-hangar marker shows whenever the aircraft controller reports no free slot.
            _hangarIsFullGO.SetActive(!AircraftController.Instance.HasFreeSlots());
        }

        public void UpdateShopItems()
        {
            AircraftShopWindowPanel.SetItems();
        }

        public void UpdateUpgradeItems()
        {
            UpgradeShopWindowPanel.SetItems();
        }
    }
}
