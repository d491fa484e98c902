/*
 * Locks gameplay and shows a dialogue line. The step completes when the dialogue window reports
 * that the dialogue ended.
 */
using GalaxyMerge.Managers;
using GalaxyMerge.View.UI;
using GalaxyMerge.Controllers;
using SwiftMerger;

namespace GalaxyMerge.Tutorial
{
    public class TutorialStep7 : TutorialStep
    {
        private bool completed;
        
        public override void OnStepStart()
        {
            ShopManager.Instance.GetFreeDrop = false;
            BoosterController.Instance.CanSpawnBooster = false;
            Window.Get<GamePlayWindow>().SetButtonsStatus(false, false, false, false, true);
            MergeController.Instance.CanBuySuggested = false;
            MergeController.Instance.CanDrag = false;
            WaveController.Instance.CanSpawnWave = false;

            DialogueWindow dialogueWindow = Window.Get<DialogueWindow>();

            dialogueWindow.ShowDialogue("What is it? Let's take a look inside!");

            dialogueWindow.OnDialogueEnd += CompleteStep;
            
        }

        /// <summary>
        /// Unsubscribes so that later dialogues do not touch this step.
        /// </summary>
        private void CompleteStep()
        {
            completed = true;

            Window.Get<DialogueWindow>().OnDialogueEnd -= CompleteStep;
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
