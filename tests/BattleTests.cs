/*
 * Drives the scene through timed frames to check combat, waves, bosses, damage sums and idle
 * hints. Each test starts past the tutorial, and the constructor subscribes to the wave
 * controller's events so a test can read the ordered _events strings to see which transitions
 * happened. Fight puts an aircraft of a given level into the fighting spot, PlayerLoop.RunFor
 * advances the clock, and every test ends by checking that no frame threw. SetWave writes the
 * saved wave directly so a test can begin at any point of the ten-wave cycle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using GalaxyMerge.Behaviours;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Model;
using GalaxyMerge.Profile;
using GalaxyMerge.View.UI;
using GalaxyMerge.Visuals;
using SwiftMerger;
using UnityEngine;
using Xunit;
using static Tests.SceneFixture;
using Vector3 = UnityEngine.Vector3;

namespace Tests
{
    [Collection("Scene")]
    public class BattleTests
    {
        private static AircraftController Hangar => AircraftController.Instance;
        private static WaveController Waves => WaveController.Instance;
        private static List<EnemyBehaviour> Enemies => EnemyController.Instance.ActiveEnemies;

        /// <summary>
        /// Filled in order by the handlers subscribed in the constructor, so comparing the whole
        /// list checks both which events fired and their sequence.
        /// </summary>
        private readonly List<string> _events = new List<string>();

        public BattleTests()
        {
            // The first wave starts WaveStartDelay seconds in.
            StartPastTutorial();
            Waves.OnWaveStarted += wave => _events.Add("started " + wave.Index);
            Waves.OnWaveCompleted += wave => _events.Add("completed " + wave.Index);
            Waves.OnWaveFailed += wave => _events.Add("failed " + wave.Index);
            Waves.OnWaveProgressChanged += progress => _events.Add("progress " + progress);
        }

        /// <summary>
        /// Writes both saved fields together; the index wraps every ten waves, so 9 gives index 9,
        /// the boss wave in the config tests, and 10 would give index 0.
        /// </summary>
        private static void SetWave(int number)
        {
            WaveData.Data.CurrentWave = new SerializedBigInteger(number);
            WaveData.Data.WaveIndex = number % 10;
        }

        [Fact]
        public void AFightingAircraftTakesItsPlaceAndItsHitsKillAnEnemyAndEarnTheDamageAsGold()
        {
            // Stops waves from spawning so the hand-spawned enemy is the only target and all gold
            // counted comes from it.
            Waves.CanSpawnWave = false;
            var aircraft = Fight(1);
            var gold = ShopManager.Instance.Gold;
            // Saving first gives a baseline for the total-gold counter, which is read again after
            // a second save.
            GoldEarningController.Instance.SaveProfile();
            var total = TotalGoldData.Data.TotalGold.GetValue();
            var killed = new List<EnemyBehaviour>();
            EnemyController.Instance.OnEnemyKilled += killed.Add;

            // TutorialStep4's enemy; level 1 hits for its 5 DPS once a second.
            var enemy = EnemyController.Instance.SpawnEnemy(new EnemySpawn { Hp = 25, Id = "small" });
            // 4.6 seconds holds four hits of 5: 25 - 20 leaves 5 HP and 20 gold, one gold per
            // point of damage, while the aircraft sits on the camera anchor.
            PlayerLoop.RunFor(4.6f);
            Assert.Equal(5, enemy.CurrentHp);
            Assert.Equal(gold + 20, ShopManager.Instance.Gold);
            Assert.Equal(Hangar.CameraAnchor.transform.position, aircraft.transform.position);

            // The fifth hit within the next second kills the enemy, fires OnEnemyKilled once and
            // brings the gold to the full 25.
            PlayerLoop.RunFor(1f);
            Assert.Equal(new[] { enemy }, killed);
            Assert.Empty(Enemies);
            Assert.Equal(gold + 25, ShopManager.Instance.Gold);
            GoldEarningController.Instance.SaveProfile();
            Assert.Equal(total + 25, TotalGoldData.Data.TotalGold.GetValue());
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void AWaveKeepsItsEnemiesOnScreenUpToTheMaximumAndWhenAllAreKilledTheNextFollows()
        {
            SetWave(1);
            // Just past the start delay, the first three of the wave's enemies are on screen.
            PlayerLoop.RunFor(GlobalConfigManager.Main.WaveStartDelay + 0.1f);
            Assert.Equal(new[] { "started 1" }, _events);
            // wave_2: four enemies of 12 HP, three on screen at once.
            Assert.Equal(new BigInteger[] { 12, 12, 12 }, Enemies.Select(enemy => enemy.Hp));

            // Level 10 kills fast enough that the fourth enemy comes in and all four die within
            // six seconds; each kill raises progress by a quarter.
            Fight(10);
            PlayerLoop.RunFor(6f);
            Assert.Equal(new[] { "started 1", "progress 0.25", "progress 0.5", "progress 0.75", "progress 1", "completed 1" }, _events);

            // Saving and restarting shows that completing the wave moved both saved fields on to
            // 2.
            GlobalController.Instance.SaveProfile();
            SceneFixture.Restart();
            Assert.Equal(2, WaveData.Data.CurrentWave.GetValue());
            Assert.Equal(2, WaveData.Data.WaveIndex);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void AKilledBossFliesThePlanetsByAndTheListStartsAgainWithScaledHp()
        {
            SetWave(9);
            Parallax.Instance.OnPlanetsAppear += () => _events.Add("planets");
            Parallax.Instance.OnPlanetsDisappear += () => _events.Add("no planets");
            // Level 10 kills the boss soon after it appears, so progress jumps straight to 1 and
            // the planets come before the completion event, with the gameplay window hidden while
            // they pass.
            Fight(10);
            PlayerLoop.RunFor(GlobalConfigManager.Main.WaveStartDelay + 2f);
            Assert.Equal(new[] { "started 9", "progress 1", "planets", "completed 9" }, _events);
            Assert.False(Window.Get<GamePlayWindow>().IsShown);

            // Waits, within a bound of 600, for the next wave to start; the extra frame lets its
            // enemies spawn.
            Assert.True(PlayerLoop.RunUntil(() => _events.Contains("started 10"), 600));
            PlayerLoop.Frame();
            // Wave 10 wraps back to index 0, the first config: 10 × 2 × 4 = 80.
            Assert.Equal(0, WaveData.Data.WaveIndex);
            // wave_1's 10 HP times the whole parts of WaveMultiplier (2.25) and WaveMultiplierX (4.5).
            Assert.Equal(80, Enemies[0].Hp);
            // Three more seconds let the planets leave and the gameplay window come back.
            PlayerLoop.RunFor(3f);
            Assert.True(Window.Get<GamePlayWindow>().IsShown);
            Assert.Contains("no planets", _events);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void ABossNotKilledWithinTheCooldownFailsAndThePreviousWaveFollows()
        {
            SetWave(9);
            var bossHp = new List<float>();
            // Each entry is the share of the boss's HP still left.
            Waves.OnBossHPChanged += bossHp.Add;
            Fight(1);
            PlayerLoop.RunFor(GlobalConfigManager.Main.WaveStartDelay + 0.1f);
            var boss = Enemies.Single();
            // wave_10's 60 HP times the boss's HpCoefficient 5.
            Assert.Equal(300, boss.Hp);

            // Level 1 deals 5 a second, far too little for 300 HP within the cooldown; stopping
            // 0.2 s short shows no failure yet.
            PlayerLoop.RunFor(GlobalConfigManager.Main.BossCooldown - 0.2f);
            // Each change is one hit of 5, so after n hits the share is 1 - 5n/300; for n = 10
            // that is about 0.833.
            Assert.Equal(1f - 5f * bossHp.Count / 300f, bossHp.Last(), 3);
            Assert.Equal(new[] { "started 9" }, _events);
            // The next 0.3 s crosses the cooldown: the wave fails, its enemies are cleared and the
            // saved index steps back from 9 to 8.
            PlayerLoop.RunFor(0.3f);
            Assert.Equal(new[] { "started 9", "failed 9" }, _events);
            Assert.Empty(Enemies);
            Assert.Equal(8, WaveData.Data.WaveIndex);

            // After the start delay the previous wave starts again with four enemies on screen.
            PlayerLoop.RunFor(GlobalConfigManager.Main.WaveStartDelay);
            Assert.Equal("started 8", _events.Last());
            Assert.Equal(4, Enemies.Count);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void GetDpsAddsTheDamageUpgradeAndMultipliesByTheBoosterAndCalculateEarningsPaysItPerSecond()
        {
            // Level 4 of the damage upgrade adds 0.5; the booster doubles below DamageBoosterMultiplyTime.
            UpgradeData.GetUpgradeData(UpgradeConfigManager.Instance.GetByType(UpgradeType.Damage)).Level = 4;
            DamageBoosterManager.Instance.CurrentTime = 60f;
            // 24 × (1 + 0.5) × 2 = 72.
            Assert.Equal(72, AircraftBehaviour.GetDPS(24));

            Fight(3);
            Fight(3);
            // The range expects 72 a second from each of the two level-3 fighters over the hour,
            // allowing one second of clock drift.
            var earned = GlobalController.Instance.CalculateEarnings(DateTime.Now.AddHours(1));
            Assert.InRange(earned, 2 * 72 * 3599, 2 * 72 * 3600);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void TheMergeAreaSlidesAwayAndBackWithTheFightingAircraft()
        {
            var board = MergeController.Instance.transform.parent;
            var boardY = board.position.y;
            var aircraft = Fight(1);
            // Hiding the merge area slides the board down 6 units and the camera anchor to y = -3,
            // and the fighting aircraft stays on the anchor.
            Window.Get<GamePlayWindow>().OnHideMergerClick();
            PlayerLoop.RunFor(1f);
            Assert.False(ManualFlightController.Instance.IsMergeAreaVisible);
            Assert.Equal(boardY - 6f, board.position.y, 3);
            Assert.Equal(-3f, Hangar.CameraAnchor.transform.position.y, 3);
            Assert.Equal(Hangar.CameraAnchor.transform.position, aircraft.transform.position);

            // The O key brings the board back, and the aircraft returns to y = 0.
            Press(KeyCode.O);
            PlayerLoop.RunFor(1f);
            Assert.True(ManualFlightController.Instance.IsMergeAreaVisible);
            Assert.Equal(boardY, board.position.y, 3);
            Assert.Equal(0f, aircraft.transform.position.y, 3);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        /// <summary>
        /// Levels 2,1,1 point at slot 1, a level-1 that can merge; 1,2 has no pair and points at
        /// slot 0; an empty board, slot -1, points at the buy button.
        /// </summary>
        [Theory]
        [InlineData(new[] { 2, 1, 1 }, 1)]
        [InlineData(new[] { 1, 2 }, 0)]
        [InlineData(new int[0], -1)]
        public void AfterSixIdleSecondsAHintPointsAtAMergeAnIdleAircraftOrTheBuyButton(int[] levels, int slot)
        {
            foreach (var level in levels)
            {
                Place(level);
            }

            // Arms the assistant; it must stay hidden for just under six seconds and show the
            // finger within a bound of 12 more.
            IngameAssistLogic.Instance.ActivateAssistLogic(true);
            PlayerLoop.RunFor(5.9f);
            Assert.False(Finger.gameObject.activeSelf);
            Assert.True(PlayerLoop.RunUntil(() => Finger.gameObject.activeSelf, 12));
            // The finger starts at the target.
            var target = slot < 0 ? MergeController.Instance.BuyButton.transform : Hangar.Aircrafts[slot].transform;
            Assert.InRange(Vector3.Distance(target.position, Finger.position), 0f, 0.1f);
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }
}
