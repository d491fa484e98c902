/*
 * Applies the same restrictions as TutorialStep2 but leaves the merge slots as they are: no free
 * drop, boosters, suggested buys, dragging or waves. Because completed is set at once, the step
 * finishes on its first IsStepDone check.
 */
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.View;
using GalaxyMerge.View.UI;
using SwiftMerger;
using UnityEngine;

namespace GalaxyMerge.Tutorial
{
    public class TutorialStep3 : TutorialStep
    {
        private bool completed;
        public override void OnStepStart()
        {
            completed = true;
            ShopManager.Instance.GetFreeDrop = false;
            BoosterController.Instance.CanSpawnBooster = false;
            Window.Get<GamePlayWindow>().SetButtonsStatus(false,false,false,false, true);
            MergeController.Instance.CanBuySuggested = false;
            MergeController.Instance.CanDrag = false;
            WaveController.Instance.CanSpawnWave = false;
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
