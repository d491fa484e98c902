/*
 * Introduces the floating booster drop with all controls enabled. The first booster spawn pauses
 * waves, and a coroutine shows a question dialogue and later sets StopBooster. When that dialogue
 * ends, the finger points at the drop every 3 seconds until the booster window opens. The finger
 * then moves to the window's activation button, and closing the window resumes waves and finishes
 * the step. OnStepFinish clears StopBooster again.
 */
using System.Collections;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Utils;
using GalaxyMerge.View;
using GalaxyMerge.View.UI;
using UnityEngine;

namespace GalaxyMerge.Tutorial
{
    public class TutorialStep13 : TutorialStep
    {
        private bool completed;
        private DialogueWindow dialogueWindow;
        private BoosterWindow boosterWindow;
        /// <summary>
        /// Ends the PointAtBooster loop; set when the booster window opens.
        /// </summary>
        private bool boosterClicked;
        public override void OnStepStart()
        {
            Window.Get<GamePlayWindow>().EnableAllButtons(true);
            SwiftMerger.MergeController.Instance.CanBuySuggested = true;
            SwiftMerger.MergeController.Instance.CanDrag = true;
            WaveController.Instance.CanSpawnWave = true;
            BoosterController.Instance.CanSpawnBooster = true;
            BoosterController.Instance.OnBoosterSpawn += BoosterSpawned;
            dialogueWindow = Window.Get<DialogueWindow>();
            boosterWindow = Window.Get<BoosterWindow>();

        }

        private void BoosterSpawned()
        {
            // Waves stay paused from the booster's spawn until the booster window closes in
            // CompleteStep.
            WaveController.Instance.CanSpawnWave = false;
            BoosterController.Instance.OnBoosterSpawn -= BoosterSpawned;
            SwiftRoutine.Start(AnimateBooster());
            // Subscribed as the coroutine starts, so it is in place before the dialogue appears
            // 0.5 s later.
            dialogueWindow.OnDialogueEnd += OnDialogueEnd;
        }

        private IEnumerator AnimateBooster()
        {
            yield return new WaitForSeconds(0.5f);
            dialogueWindow.ShowDialogue("What is it flying over there?");
            // The booster is stopped 0.5 s plus BoosterFloatingDuration / 2.5 after the spawn;
            // with a duration of 10 s, that is 4 s after the dialogue appears.
            yield return new WaitForSeconds(GlobalConfigManager.Main.BoosterFloatingDuration / 2.5f);
            BoosterController.Instance.StopBooster = true;
        }

        private void OnDialogueEnd()
        {
            dialogueWindow.OnDialogueEnd -= OnDialogueEnd;
            SwiftRoutine.Start(PointAtBooster());
            boosterWindow.OnWindowOpen += OnWindowShown;
        }

        private IEnumerator PointAtBooster()
        {
            while (!boosterClicked)
            {
                // The finger is shown before the first wait, so it appears at once and then
                // repeats every 3 seconds.
                TutorialController.Instance.ShowFingerClickAnim(BoosterController.Instance.Drop.transform, 1f, false);
                yield return new WaitForSeconds(3f);
            }
        }

        private void OnWindowShown()
        {
            boosterClicked = true;
            boosterWindow.OnWindowOpen -= OnWindowShown;
            TutorialController.Instance.StopFingerAnim();
            TutorialController.Instance.ShowFingerClickAnim(boosterWindow.ActivationButton.transform, 1f, true);
            boosterWindow.OnWindowClosed += CompleteStep;
        }

        private void CompleteStep()
        {
            boosterWindow.OnWindowClosed -= CompleteStep;
            completed = true;
            WaveController.Instance.CanSpawnWave = true;
            TutorialController.Instance.StopFingerAnim();
        }
        
        public override bool IsStepDone()
        {
            return completed;
        }

        public override void OnStepFinish()
        {
            // Clears the flag set in AnimateBooster, so boosters spawned later float normally.
            BoosterController.Instance.StopBooster = false;
            Session.OnStepComplete();
        }
    }
}
