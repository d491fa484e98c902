/*
 * A pause step that locks dragging, buying, free drops, booster and wave spawning. It completes
 * immediately.
 */
using GalaxyMerge.Utils;
using GalaxyMerge.Managers;
using SwiftMerger;
using GalaxyMerge.View.UI;
using GalaxyMerge.Controllers;

namespace GalaxyMerge.Tutorial
{
    public class TutorialStep5 : TutorialStep
    {
        private bool completed;

        public override void OnStepStart()
        {
            // Being done from the start, the step lasts only until the session's next Update.
            completed = true;
            
            ShopManager.Instance.GetFreeDrop = false;
            BoosterController.Instance.CanSpawnBooster = false;
            Window.Get<GamePlayWindow>().SetButtonsStatus(false, false, false, false, true);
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
