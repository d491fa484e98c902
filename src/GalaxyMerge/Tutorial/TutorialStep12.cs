/*
 * Teaches the damage booster before a boss wave. When a wave whose index ends in 8 completes,
 * waves pause and a dialogue plays; when it ends, the finger highlights the damage booster button.
 * Opening that window blocks its exit, grants exactly its gem price and points at the gem button
 * until time is added. Closing the window starts the boss fight: a completed wave ends the step,
 * and a failed wave reruns OnStepStart. If the step starts on a wave whose value ends in 9, it
 * goes straight to the fight.
 */
using System.Collections;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.Utils;
using GalaxyMerge.View;
using GalaxyMerge.View.UI;
using SwiftMerger;
using UnityEngine;
using UnityEngine.UI;
namespace GalaxyMerge.Tutorial
{
    public class TutorialStep12 : TutorialStep
    {
        private bool completed;
        /// <summary>
        /// Ends the gem-button finger loop; set when the booster window reports added time.
        /// </summary>
        private bool _boughtUpgrade;
        private DialogueWindow dialogueWindow;
        private DamageBoosterWindow boosterWindow;

        public override void OnStepStart()
        {
            Debug.Log ("Step 12 started");
            BoosterController.Instance.CanSpawnBooster = false;
            Window.Get<GamePlayWindow>().SetButtonsStatus(true,false,false,false, true);
            MergeController.Instance.CanBuySuggested = true;
            MergeController.Instance.CanDrag = true;
            WaveController.Instance.CanSpawnWave = true;
            // Example: current wave 19 gives 19 % 10 == 9, so the booster lesson is skipped and
            // the fight is wired up at once.
            if (WaveData.Data.CurrentWave.GetValue() % 10 == 9)
            {
                boosterWindow = Window.Get<DamageBoosterWindow>();
                // Subscribing and then calling BossFight directly leaves no handler behind, since
                // BossFight unsubscribes itself first.
                boosterWindow.OnWindowClosed += BossFight;
                BossFight();
                return;
            }
            WaveController.Instance.OnWaveCompleted += WaitForBoss;
        }

        private void WaitForBoss(Wave wave)
        {
            // Example: index 18 passes (18 % 10 == 8), while index 17 returns without
            // unsubscribing, so the handler keeps waiting.
            if (wave.Index % 10 != 8)
            {
                return;
            }
            WaveController.Instance.OnWaveCompleted -= WaitForBoss;
            WaveController.Instance.CanSpawnWave = false;
            dialogueWindow = Window.Get<DialogueWindow>();
            dialogueWindow.ShowDialogue("Captain, use energy crystals to power up weapons!");
            dialogueWindow.OnDialogueEnd += DamageBooster;
        }

        private void DamageBooster()
        {
            dialogueWindow.OnDialogueEnd -= DamageBooster;
            GamePlayWindow gamePlayWindow = Window.Get<GamePlayWindow>();
            // Same flags as OnStepStart except the second, which is now true before the finger
            // points at the damage booster button.
            gamePlayWindow.SetButtonsStatus(true,true,false,false, true);
            TutorialController.Instance.ShowFingerClickAnim(gamePlayWindow.DamageBoosterButton.transform, 1f, true);
            boosterWindow = Window.Get<DamageBoosterWindow>();
            boosterWindow.OnWindowOpen += DamageBoosterWindowOpened;
        }

        private void DamageBoosterWindowOpened()
        {
            boosterWindow.OnWindowOpen -= DamageBoosterWindowOpened;
            boosterWindow.BlockExit = true;
            // Credits exactly the booster's gem price, so the player can pay for the gem purchase
            // the finger points at.
            ShopManager.Instance.Gems += GlobalConfigManager.Main.DamageBoosterGemPrice;
            TutorialController.Instance.StopFingerAnim();
            SwiftRoutine.Start(PointFingerAtBuyForGems());
            boosterWindow.OnTimeAdded += CloseDamageBoosterWindow;
        }

        private IEnumerator PointFingerAtBuyForGems()
        {
            while (!_boughtUpgrade)
            {
                yield return new WaitForSeconds(0.5f);
                TutorialController.Instance.ShowFingerClickAnim(boosterWindow.GemButton.transform, 1f, false);
                yield return new WaitForSeconds(1.5f);
            }
        }

        private void CloseDamageBoosterWindow()
        {
            _boughtUpgrade = true;
            boosterWindow.OnTimeAdded -= CloseDamageBoosterWindow;
            TutorialController.Instance.StopFingerAnim();
            boosterWindow.BlockExit = false;
            // BossFight runs when the window closes.
            boosterWindow.OnWindowClosed += BossFight;
            // If the window is already hidden, BossFight waits for its next close.
            if (boosterWindow.IsShown)
            {
                boosterWindow.Hide();
            }
        }
        private void BossFight()
        {
            boosterWindow.OnWindowClosed -= BossFight;
            WaveController.Instance.CanSpawnWave = true;
            WaveController.Instance.OnWaveCompleted += CompleteStep;
            WaveController.Instance.OnWaveFailed += RestartStage;
        }
        
        /// <summary>
        /// Unsubscribes both fight handlers before calling OnStepStart, so the restart adds no
        /// duplicate subscriptions. The wave check there then chooses again between the booster
        /// lesson and an immediate fight.
        /// </summary>
        private void RestartStage(Wave wave)
        {
            WaveController.Instance.OnWaveCompleted -= CompleteStep;
            WaveController.Instance.OnWaveFailed -= RestartStage;
            OnStepStart();
        }

        /// <summary>
        /// Any completed wave after BossFight ends the step; its index is not checked here.
        /// </summary>
        private void CompleteStep(Wave wave)
        {
            WaveController.Instance.OnWaveCompleted -= CompleteStep;
            WaveController.Instance.OnWaveFailed -= RestartStage;
            completed = true;
        }
        
        public override bool IsStepDone()
        {
            return completed;
        }

        public override void OnStepFinish()
        {
            Debug.Log ("Step 12 finished");
            Session.OnStepComplete();
        }
    }
}
