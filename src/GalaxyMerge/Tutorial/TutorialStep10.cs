/*
 * Walks the player through buying a first damage upgrade, and skips itself when the Damage upgrade
 * already has a level of zero or more. UI events drive each stage rather than polling. OnStepStart
 * points at the shop button. Opening the upgrades window points at its upgrades tab, showing the
 * upgrades panel points at the first upgrade item, and buying that item ends the step. Each
 * handler unsubscribes itself first, so it fires once, and each finger coroutine loops until the
 * next handler sets its flag.
 */
using System.Collections;
using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.Utils;
using GalaxyMerge.View.UI;
using SwiftMerger;
using UnityEngine;
using UnityEngine.UI;

namespace GalaxyMerge.Tutorial
{
    public class TutorialStep10 : TutorialStep
    {
        /// <summary>
        /// Set by either CompleteStep or SkipStep; IsStepDone returns it to the tutorial driver.
        /// </summary>
        private bool completed;
        
        /// <summary>
        /// Ends the upgrades-tab finger loop; set once the upgrades panel is shown.
        /// </summary>
        private bool _upgradeTabOpened;
        /// <summary>
        /// Ends the upgrade-item finger loop; set once the first upgrade item is bought.
        /// </summary>
        private bool _upgradeBought;
        private GamePlayWindow gamePlayWindow;
        private UpgradesWindow upgradesWindow;
        public override void OnStepStart()
        {
            if (UpgradeData.GetUpgradeData(UpgradeConfigManager.Instance.GetByType(UpgradeType.Damage)).Level >= 0)
            {
                SkipStep();
                return;
            }
            // Only dragging stays enabled on the board; waves and suggested buys stay off until
            // CompleteStep turns them back on, and boosters stay off for the whole step.
            BoosterController.Instance.CanSpawnBooster = false;
            Window.Get<GamePlayWindow>().SetButtonsStatus(true,false,false,false, true);
            MergeController.Instance.CanBuySuggested = false;
            MergeController.Instance.CanDrag = true;
            WaveController.Instance.CanSpawnWave = false;
            gamePlayWindow = Window.Get<GamePlayWindow>();
            upgradesWindow = Window.Get<UpgradesWindow>();
            TutorialController.Instance.ShowFingerClickAnim(gamePlayWindow.ShopButton.transform, 1f, true);

            upgradesWindow.OnWindowOpen += OnShopWindowOpen;
        }

        private void OnShopWindowOpen()
        {
            upgradesWindow.OnWindowOpen -= OnShopWindowOpen;
            // Exit is blocked and the first aircraft shop item locked, so the player can move on
            // only through the upgrades tab; WaitTillWindowClosed undoes both.
            upgradesWindow.BlockExit = true;
            upgradesWindow.AircraftShopWindowPanel.Items[0].SetLock(true);
            TutorialController.Instance.StopFingerAnim();
            SwiftRoutine.Start(PointFingerAtUpgradeTab());

            upgradesWindow.OnUpgradesPanelShown += OnUpgradeWindowOpen;
        }
        private IEnumerator PointFingerAtUpgradeTab()
        {
            // Each pass takes 2 seconds: a 0.5 s pause, the finger, then a 1.5 s pause; the flag
            // is checked only at the top of the loop.
            while (!_upgradeTabOpened)
            {
                yield return new WaitForSeconds(0.5f);
                TutorialController.Instance.ShowFingerClickAnim(upgradesWindow.UpgradesButton.transform, 1f, false);
                yield return new WaitForSeconds(1.5f);
            }
        }
        private void OnUpgradeWindowOpen()
        {
            upgradesWindow.OnUpgradesPanelShown -= OnUpgradeWindowOpen;
            _upgradeTabOpened = true;
            // Tops up gold so the upgrade can be bought: 3000 becomes 13000, while 12000 is left
            // unchanged.
            if (ShopManager.Instance.Gold < 10000)
            {
                ShopManager.Instance.Gold += 10000;
            }
            // Runs after the top-up, so the panel's items are rebuilt with the new balance already
            // set.
            upgradesWindow.UpgradeShopWindowPanel.SetItems();
            // The shop tab is disabled so the player stays on the upgrades tab until the purchase
            // turns it back on.
            upgradesWindow.ShopButton.interactable = false;
            TutorialController.Instance.StopFingerAnim();
            SwiftRoutine.Start(PointFingerAtUpgrade());
            // Only the first item's purchase moves the step on.
            upgradesWindow.UpgradeShopWindowPanel.Items[0].OnItemBought += WaitTillWindowClosed;
        }
        private IEnumerator PointFingerAtUpgrade()
        {
            while (!_upgradeBought)
            {
                yield return new WaitForSeconds(0.5f);
                TutorialController.Instance.ShowFingerClickAnim(upgradesWindow.UpgradeShopWindowPanel.Items[0].UpgradeButton.transform, 1f, false);
                yield return new WaitForSeconds(1.5f);
            }
        }
        private void WaitTillWindowClosed()
        {
            _upgradeBought = true;
            // Restores the shop tab, the window exit and the aircraft item lock that
            // OnShopWindowOpen changed.
            upgradesWindow.ShopButton.interactable = true;
            TutorialController.Instance.StopFingerAnim();
            upgradesWindow.UpgradeShopWindowPanel.Items[0].OnItemBought -= WaitTillWindowClosed;
            upgradesWindow.BlockExit = false;
            upgradesWindow.AircraftShopWindowPanel.Items[0].SetLock(false);
            CompleteStep();
        }

        private void CompleteStep()
        {
            upgradesWindow.OnUpgradesPanelHidden -= CompleteStep;
            WaveController.Instance.CanSpawnWave = true;
            MergeController.Instance.CanBuySuggested = true;
            completed = true;
        }

        private void SkipStep()
        {
            completed = true;
        }
        
        public override bool IsStepDone()
        {
            return completed;
        }

        public override void OnStepFinish()
        {
            Session.OnStepComplete();
        }
    }
}
