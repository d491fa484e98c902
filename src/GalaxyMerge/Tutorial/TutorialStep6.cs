/*
 * Teaches the free drop. It unlocks dragging and free drops, adds one free aircraft to the config
 * of the highest owned level, and waits for ShopManager's free drop event.
 */
using System.Collections;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.View.UI;
using SwiftGoogleSheetParser;
using GalaxyMerge.Utils;
using SwiftMerger;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using UnityEngine;

namespace GalaxyMerge.Tutorial
{
    public class TutorialStep6 : TutorialStep
    {
        private bool completed;
        private AircraftConfig _freeDropConfig;

        public override void OnStepStart()
        {
            ShopManager.Instance.GetFreeDrop = true;
            BoosterController.Instance.CanSpawnBooster = false;
            Window.Get<GamePlayWindow>().SetButtonsStatus(false, false, false, false, true);
            MergeController.Instance.CanBuySuggested = false;
            MergeController.Instance.CanDrag = true;
            WaveController.Instance.CanSpawnWave = false;
        
            ShopManager.Instance.OnFreeDrop += CompleteStep;
            // The event handler must be subscribed before the free drop timer is changed, so a
            // drop that this triggers is caught.
            ShopManager.Instance.SetLastFreeDropTime(-10f);
            (_freeDropConfig = AircraftConfigManager.Instance.GetByLevel(ShopData.Data.HighestAircraftLevel)).FreeAircraft++;
        }

        private void CompleteStep()
        {
            ShopManager.Instance.GetFreeDrop = false;
            ShopManager.Instance.OnFreeDrop -= CompleteStep;

            SwiftRoutine.Start(WaitCoroutine());
            MergeController.Instance.CanDrag = false;
            // Undoes the increment from OnStepStart on the same cached config, so the count
            // returns to its earlier value.
            _freeDropConfig.FreeAircraft--;
        }

        /// <summary>
        /// The step reports done about two seconds after the drop. Those seconds are counted in
        /// scaled frame time, so a time scale of 0 never ends the wait.
        /// </summary>
        private IEnumerator WaitCoroutine()
        {
            var t = 2f;
            while (t > 0f)
            {
                t -= Time.deltaTime;
                yield return null;
            }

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
