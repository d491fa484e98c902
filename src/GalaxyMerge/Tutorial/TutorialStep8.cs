/*
 * Unlocks dragging and waits for the player to open an aircraft box. A finger animation points at
 * each aircraft that has an active box.
 */
using GalaxyMerge.Behaviours;
using GalaxyMerge.Managers;
using GalaxyMerge.View.UI;
using GalaxyMerge.Controllers;
using SwiftMerger;

namespace GalaxyMerge.Tutorial
{
    public class TutorialStep8 : TutorialStep
    {
        private bool completed;
        private AircraftBehaviour _aircraft;
        public override void OnStepStart()
        {
            ShopManager.Instance.GetFreeDrop = false;
            BoosterController.Instance.CanSpawnBooster = false;
            Window.Get<GamePlayWindow>().SetButtonsStatus(false, false, false, false, true);
            MergeController.Instance.CanBuySuggested = false;
            MergeController.Instance.CanDrag = true;
            WaveController.Instance.CanSpawnWave = false;

            // Each aircraft with an active box gets the animation and the handler, and _aircraft
            // ends up as the last such aircraft. If no box is active, nothing here completes the
            // step.
            foreach (var item in AircraftController.Instance.Aircrafts)
            {
                if (!item.BoxIsActive())
                    continue;
                
                _aircraft = item;
                TutorialController.Instance.ShowFingerClickAnim(item.CachedTransform, 1f, true);
                _aircraft.OnBoxOpened += CompleteStep;
            }
        }

        /// <summary>
        /// Unsubscribes from every aircraft, including ones never subscribed, so that no handler
        /// outlives the step.
        /// </summary>
        private void CompleteStep()
        {
            foreach (var item in AircraftController.Instance.Aircrafts)
            {
                item.OnBoxOpened -= CompleteStep;
            }
            completed = true;
            TutorialController.Instance.StopFingerAnim();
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
