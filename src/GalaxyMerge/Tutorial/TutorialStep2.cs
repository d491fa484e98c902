/*
 * Prepares the board with all merge slots enabled and with free drops, boosters, suggested buys,
 * dragging and waves all off; the game buttons are limited by the flags passed. Because completed
 * is set at the start, IsStepDone reports true on its first check.
 */
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.View;
using GalaxyMerge.View.UI;
using SwiftMerger;
using UnityEngine;

namespace GalaxyMerge.Tutorial
{
    public class TutorialStep2 : TutorialStep
    {
        private bool completed;
        public override void OnStepStart()
        {
            completed = true;
            ShopManager.Instance.GetFreeDrop = false;
            BoosterController.Instance.CanSpawnBooster = false;
            MergeController.Instance.EnableAllSlots(true);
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
