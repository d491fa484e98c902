using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.View.UI;
using SwiftMerger;

namespace GalaxyMerge.Tutorial
{
    /// <summary>
    /// The player buys the first aircraft with the buy button, the only control enabled; the new
    /// profile's gold pays exactly that one. Done once it is on the board.
    /// </summary>
    public class TutorialStep1 : TutorialStep
    {
        public override void OnStepStart()
        {
            ShopManager.Instance.GetFreeDrop = false;
            BoosterController.Instance.CanSpawnBooster = false;
            // Only the last control stays enabled: the buy button this step points at.
            Window.Get<GamePlayWindow>().SetButtonsStatus(false,false,false,false, true);
            MergeController.Instance.CanBuySuggested = true;
            MergeController.Instance.CanDrag = false;
            // Waves stay paused after this step; nothing here turns them back on.
            WaveController.Instance.CanSpawnWave = false;
            TutorialController.Instance.ShowFingerClickAnim(MergeController.Instance.BuyButton.transform, 1f, true);
        }

        public override bool IsStepDone()
        {
            // Any aircraft counts, so a merge or a drop would also end the step.
            return AircraftController.Instance.Aircrafts.Count > 0;
        }

        public override void OnStepFinish()
        {
            TutorialController.Instance.StopFingerAnim();
            Session.OnStepComplete();
        }
    }
}
