/*
 * Teaches sending a plane into battle. A drag animation runs from the first aircraft toward a
 * fixed point and repeats until the aircraft merger reports an activated item. Activation locks
 * the board again and spawns a single enemy with 25 Hp. The next enemy kill grants the configured
 * start gold and completes the step.
 */
using System.Collections;
using GalaxyMerge.Behaviours;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Utils;
using GalaxyMerge.View;
using GalaxyMerge.View.UI;
using SwiftMerger;
using UnityEngine;

namespace GalaxyMerge.Tutorial
{
    public class TutorialStep4 : TutorialStep
    {
        private bool completed;

        private bool _activatedPlane;
        /// <summary>
        /// Fixed target point of the finger drag animation.
        /// </summary>
        private Vector3 _battlePoint = new Vector3(0f, 4f, 0f);
        /// <summary>
        /// First aircraft in the controller's list, used as the start of the drag animation.
        /// </summary>
        private AircraftBehaviour _aircraft;

        public override void OnStepStart()
        {
            ShopManager.Instance.GetFreeDrop = false;
            BoosterController.Instance.CanSpawnBooster = false;
            Window.Get<GamePlayWindow>().SetButtonsStatus(false,false,false,false, true);
            MergeController.Instance.CanBuySuggested = false;
            MergeController.Instance.CanDrag = true;
            WaveController.Instance.CanSpawnWave = false;
            _aircraft = AircraftController.Instance.Aircrafts[0];
            SwiftRoutine.Start(FingerCoroutine());
            AircraftController.Instance.Merger.OnItemActivated += OnPlaneActivation;
        }

        private IEnumerator FingerCoroutine()
        {
            while (!_activatedPlane)
            {
                // Each animation lasts 2 s and a new one starts every 3.5 s, leaving 1.5 s between
                // repeats.
                TutorialController.Instance.ShowFingerDragAnim(_aircraft.transform, _battlePoint, 2f);
                yield return new WaitForSeconds(3.5f);
            }
        }

        private void OnPlaneActivation(IMergeItem item)
        {
            // Any activated item ends the lesson, not only _aircraft.
            AircraftController.Instance.Merger.OnItemActivated -= OnPlaneActivation;
            _activatedPlane = true;
            TutorialController.Instance.StopFingerAnim();
            ShopManager.Instance.GetFreeDrop = false;
            BoosterController.Instance.CanSpawnBooster = false;
            Window.Get<GamePlayWindow>().SetButtonsStatus(false,false,false,false, true);
            MergeController.Instance.CanBuySuggested = false;
            MergeController.Instance.CanDrag = false;
            WaveController.Instance.CanSpawnWave = false;
            EnemySpawn spawn = new EnemySpawn
            {
                Hp = 25,
                Id = "small"
            };
            EnemyController.Instance.SpawnEnemy (spawn);
            MergeController.Instance.CanDrag = false;
            // The kill handler accepts any enemy, so the first enemy killed completes the step.
            EnemyController.Instance.OnEnemyKilled += CompleteStep;
        }

        private void CompleteStep(EnemyBehaviour enemy)
        {
            EnemyController.Instance.OnEnemyKilled -= CompleteStep;
            // The start gold is both recorded as earned and added to the shop balance, through two
            // separate calls that use the same config value.
            GoldEarningController.Instance.AddEarnedGold(GlobalConfigManager.Main.StartGold.GetValue());
            ShopManager.Instance.Gold += GlobalConfigManager.Main.StartGold.GetValue();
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
