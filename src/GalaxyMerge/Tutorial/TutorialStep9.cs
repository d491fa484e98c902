/*
 * Unlocks most gameplay and, after a wave is completed, tells the player an upgrade is available.
 * It completes when that dialogue ends, or at once if the damage upgrade level is already 0 or
 * more.
 */
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.View.UI;
using GalaxyMerge.Configs;
using GalaxyMerge.Profile;
using GalaxyMerge.Utils;
using SwiftGoogleSheetParser;
using SwiftMerger;

namespace GalaxyMerge.Tutorial
{
    public class TutorialStep9 : TutorialStep
    {
        private bool completed;
        private DialogueWindow dialogueWindow;

        public override void OnStepStart()
        {
            // When the step is skipped, none of the controls change, so the previous step's
            // settings stay in effect.
            if (UpgradeData.GetUpgradeData(UpgradeConfigManager.Instance.GetByType(UpgradeType.Damage)).Level >= 0)
            {
                SkipStep();
                return;
            }
            
            ShopManager.Instance.GetFreeDrop = true;
            BoosterController.Instance.CanSpawnBooster = false;
            Window.Get<GamePlayWindow>().SetButtonsStatus(true, false, false, false, true);
            MergeController.Instance.CanBuySuggested = true;
            MergeController.Instance.CanDrag = true;
            WaveController.Instance.CanSpawnWave = true;
            
            WaveController.Instance.OnWaveCompleted += CompleteWave;
            // If a wave was already completed before this step, the prompt is shown right away
            // instead of waiting for the next wave.
            if (WaveData.Data.CurrentWave.GetValue() > 0)
            {
                CompleteWave(null);
            }

        }
        
        private void CompleteWave(Wave wave)
        {
            WaveController.Instance.OnWaveCompleted -= CompleteWave;
            WaveController.Instance.CanSpawnWave = false;

            dialogueWindow = Window.Get<DialogueWindow>();

            dialogueWindow.ShowDialogue("Captain, you have an upgrade available!");
            
            dialogueWindow.OnDialogueEnd += CompleteStep;
        }

        private void CompleteStep()
        {
            // Unsubscribes from the same window instance that CompleteWave stored, so the handler
            // comes off the window it was added to.
            dialogueWindow.OnDialogueEnd -= CompleteStep;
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
