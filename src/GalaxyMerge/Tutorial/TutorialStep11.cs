/*
 * Runs the first boss encounter. If the current wave value is already 9, the fight is wired up at
 * once. Otherwise the step waits for the wave with index 8 to complete, halts wave spawning, shows
 * an intro dialogue and starts the fight when that dialogue ends. During the fight, KeepBossAlive
 * reacts to boss HP changes and refills the boss's health once. A completed or a failed wave then
 * shows a closing dialogue and marks the step done. CompleteStep also starts a coroutine that
 * hides that dialogue after 5 seconds.
 */
using System.Collections;
using GalaxyMerge.Behaviours;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.Utils;
using GalaxyMerge.View.UI;
using SwiftMerger;
using UnityEngine;

namespace GalaxyMerge.Tutorial
{
    public class TutorialStep11 : TutorialStep
    {
        private bool completed;
        private DialogueWindow dialogueWindow;
        /// <summary>
        /// The first active enemy seen during a boss HP change, cached so the health refill targets
        /// the same enemy.
        /// </summary>
        private EnemyBehaviour _boss;
        /// <summary>
        /// Keeps the refill to at most once per step instance.
        /// </summary>
        private bool _addedHealth;

        public override void OnStepStart()
        {
            BoosterController.Instance.CanSpawnBooster = false;
            Window.Get<GamePlayWindow>().SetButtonsStatus(true,false,false,false, true);
            MergeController.Instance.CanBuySuggested = true;
            MergeController.Instance.CanDrag = true;
            WaveController.Instance.CanSpawnWave = true;
            if (WaveData.Data.CurrentWave.GetValue() == 9)
            {
                // BossFight is subscribed and then called directly; its own unsubscribe removes
                // that subscription, so it runs only once on this path.
                WaveController.Instance.OnBossHPChanged += KeepBossAlive;
                dialogueWindow = Window.Get<DialogueWindow>();
                dialogueWindow.OnDialogueEnd += BossFight;
                BossFight();
                return;
            }
            WaveController.Instance.OnWaveCompleted += WaitForBoss;
        }
        
        

        private void WaitForBoss(Wave wave)
        {
            // Earlier completed waves are ignored and the handler stays subscribed until index 8
            // completes.
            if (wave.Index != 8)
            {
                return;
            }
            WaveController.Instance.OnWaveCompleted -= WaitForBoss;
            WaveController.Instance.CanSpawnWave = false;
            dialogueWindow = Window.Get<DialogueWindow>();
            dialogueWindow.ShowDialogue("Here comes the real opponent. But hurry up, we've only got 30 seconds to win!");
            dialogueWindow.OnDialogueEnd += BossFight;
            WaveController.Instance.OnBossHPChanged += KeepBossAlive;
        }

        private void KeepBossAlive(float bossHp)
        {
            // Takes the first active enemy as the boss; nothing is cached while the list is empty,
            // so a later HP change tries again.
            if (_boss == null && EnemyController.Instance.ActiveEnemies.Count > 0)
            {
                _boss = EnemyController.Instance.ActiveEnemies[0];
            }
            // Once the boss's Hp is at or below 30 times IdealDamage, Hp and CurrentHp are both
            // set to IdealDamage times TutorBossHP, which restores full health at that new
            // maximum.
            if (_boss != null && !_addedHealth && _boss.Hp <= DebugDamageInfo.Instance.IdealDamage.MultiplyByFloat(30f))
            {
                _addedHealth = true;
                _boss.Hp = DebugDamageInfo.Instance.IdealDamage.MultiplyByFloat(GlobalConfigManager.Main.TutorBossHP);
                _boss.CurrentHp = _boss.Hp;
            }
        }

        private void BossFight()
        {
            dialogueWindow.OnDialogueEnd -= BossFight;
            // Spawning was halted in WaitForBoss; setting it true here lets waves spawn again once
            // the intro dialogue is over.
            WaveController.Instance.CanSpawnWave = true;
            WaveController.Instance.OnWaveFailed += BossFailed;
            WaveController.Instance.OnWaveCompleted += BossKilled;
        }

        private void BossKilled(Wave wave)
        {
            WaveController.Instance.OnWaveFailed -= BossFailed;
            WaveController.Instance.OnWaveCompleted -= BossKilled;
            // Spawning pauses while the closing dialogue is shown, but CompleteStep sets it back
            // to true in the same call.
            WaveController.Instance.CanSpawnWave = false;
            dialogueWindow.ShowDialogue("Wow! I didn't really expect you'd get him. Great job!");
            CompleteStep();
        }
        private void BossFailed(Wave wave)
        {
            WaveController.Instance.OnWaveFailed -= BossFailed;
            WaveController.Instance.OnWaveCompleted -= BossKilled;
            WaveController.Instance.CanSpawnWave = false;
            dialogueWindow.ShowDialogue("He got away! But don't worry, we'll get him next time!");
            CompleteStep();
        }

        /// <summary>
        /// Hides the final dialogue after 5 seconds if the player has not dismissed it already.
        /// </summary>
        private IEnumerator AutoClose()
        {
            yield return new WaitForSeconds(5);
            if (dialogueWindow.IsShown)
            {
                dialogueWindow.Hide();
            }
        }
        private void CompleteStep()
        {
            SwiftRoutine.Start(AutoClose());
            WaveController.Instance.CanSpawnWave = true;
            dialogueWindow.OnDialogueEnd -= CompleteStep;
            WaveController.Instance.OnBossHPChanged -= KeepBossAlive;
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
