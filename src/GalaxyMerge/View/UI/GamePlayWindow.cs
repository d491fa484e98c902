/*
 * Main in-game HUD: it routes taps to the settings, upgrades and in-app purchase windows and
 * toggles the merge area through the flight controller. On init it ties its visibility to planet
 * transitions, hiding active windows when planets appear and showing itself again when they
 * disappear. Two methods set button state: one switches the whole set together, and the other sets
 * each group from its own flag. The in-app and time warp buttons are made non-interactive rather
 * than hidden, so they stay on screen while inactive.
 */
using System;
using GalaxyMerge.Controllers;
using GalaxyMerge.Utils;
using GalaxyMerge.Visuals;
using UnityEngine;
using UnityEngine.UI;

namespace GalaxyMerge.View.UI
{
    public class GamePlayWindow : Window
    {
        public CanvasGroup ShowMergerButtonGroup;

        public CanvasGroup GemsGroup;

        public CanvasGroup OverlayImageGroup;

        public Button ShopButton;
        public Button SettingsButton;
        public Button InappsButton;
        public Button TimewarpButton;

        public Button DamageBoosterButton;
        public Button HidehangarButton;
        public Button DailyLoginButton;
        public Image DamageBoosterIcon;

        protected override void Init()
        {
            base.Init();
            Parallax.Instance.OnPlanetsAppear += HideActiveWindows;
            Parallax.Instance.OnPlanetsDisappear += Show;
        }

        /// <summary>
        /// False hides or disables every button and true shows them all.
        /// </summary>
        public void EnableAllButtons(bool enable)
        {
            DamageBoosterButton.gameObject.SetActive(enable);
            ShopButton.gameObject.SetActive(enable);
            SettingsButton.gameObject.SetActive(enable);
            InappsButton.interactable = enable;
            TimewarpButton.interactable = enable;
            HidehangarButton.gameObject.SetActive(enable);
            DailyLoginButton.gameObject.SetActive(enable);
        }

        /// <summary>
        /// Every flag defaults to false, so a call that passes only some flags hides the rest. The
        /// in-app and time warp buttons follow the shop flag.
        /// </summary>
        public void SetButtonsStatus(bool shop = false, bool damageBooster = false, bool hideHangar = false, bool dailyLogin = false, bool settings=false)
        {
            SettingsButton.gameObject.SetActive(settings);
            ShopButton.gameObject.SetActive(shop);
            InappsButton.interactable = shop;
            TimewarpButton.interactable = shop;
            DamageBoosterButton.gameObject.SetActive(damageBooster);
            HidehangarButton.gameObject.SetActive(hideHangar);
            DailyLoginButton.gameObject.SetActive(dailyLogin);
        }


        protected override Type GetWindowType()
        {
            return typeof(GamePlayWindow);
        }

        /// <summary>
        /// Gate checked by each window-opening handler; it returns true, so those handlers always
        /// proceed.
        /// </summary>
        private bool CanClick()
        {
            return true;
        }

        public void OnSettingsClick()
        {
            if (!CanClick()) return;


            Show<SettingsWindow>();
        }
        
        public void OnUpgradesClick()
        {
            if (!CanClick()) return;


            // The upgrade panel lies in the upgrades window: the window opens on its upgrades tab.
            Show<UpgradesWindow>();
            Get<UpgradesWindow>().ShowUpgradesShop();
        }

        public void OnShowMergerClick()
        {
            ManualFlightController.Instance.SetMergeAreaVisible(true);
        }

        public void OnHideMergerClick()
        {
            ManualFlightController.Instance.SetMergeAreaVisible(false);
        }

        public void OnShopClick()
        {
            if (!CanClick()) return;

            // Unlike OnUpgradesClick, this opens the upgrades window without switching it to the
            // upgrades tab.
            Show<UpgradesWindow>();
        }

        public void OnIAPClick()
        {
            if (!CanClick()) return;

            Show<InappShopWindowPanel>();
        }
    }
}
