using System;
using System.Collections.Generic;
using System.Numerics;
using GalaxyMerge.Behaviours;
using GalaxyMerge.Configs;
using GalaxyMerge.Managers;
using GalaxyMerge.Model;
using GalaxyMerge.Profile;
using UnityEngine;

namespace GalaxyMerge.Controllers
{
    /// <summary>
    /// Runs the enemy waves while CanSpawnWave is set (its time stands still otherwise) and reports
    /// their start, progress, end and the boss's hit points. A wave starts WaveStartDelay seconds
    /// after the last one and spawns its enemies, at most MaxEnemiesOnScreen at once. The boss (the
    /// last wave of the list) must die within BossCooldown seconds, or its wave fails and the
    /// previous wave comes next.
    /// </summary>
    public class WaveController : SingletonBehaviour<WaveController>, IGlobalControllerListener
    {
        /// <summary>
        /// Position among the global controller's listeners; DamageBoosterManager uses 60.
        /// </summary>
        [SerializeField] private int _updateOrder = 30;

        private readonly List<EnemyBehaviour> _enemies = new List<EnemyBehaviour>();
        private Wave _wave;
        private WaveConfig _config;
        private BigInteger _baseMult;
        private BigInteger _hardMult;
        private int _spawned;
        private int _killed;
        private float _time;
        private EnemyBehaviour _boss;
        private BigInteger _bossHp;

        public event Action<Wave> OnWaveStarted;
        public event Action<float> OnWaveProgressChanged;
        public event Action<Wave> OnWaveCompleted;
        public event Action<Wave> OnWaveFailed;
        public event Action<float> OnBossHPChanged;

        public bool CanSpawnWave { get; set; } = true;

        public int UpdateOrder => _updateOrder;

        public void Init(GlobalController controller)
        {
        }

        public void Prepare()
        {
            // Every kill is reported here, and kills of enemies not in _enemies are ignored.
            EnemyController.Instance.OnEnemyKilled += OnEnemyKilled;
        }

        public void SaveProfile()
        {
            WaveData.Save();
        }

        public void DoUpdate()
        {
            // While paused, _time does not advance, so neither the start delay nor the boss timer
            // runs.
            if (!CanSpawnWave)
            {
                return;
            }

            // Before a wave this measures the start delay; during one it is the wave's age.
            // StartWave and EndWave reset it.
            _time += Time.deltaTime;
            if (_wave == null)
            {
                if (_time >= GlobalConfigManager.Main.WaveStartDelay)
                {
                    StartWave();
                }

                return;
            }

            // Tops the screen up each frame until EnemiesAmount have spawned; each kill frees a
            // slot for the next one.
            while (_spawned < _config.EnemiesAmount && _enemies.Count < _config.MaxEnemiesOnScreen)
            {
                SpawnEnemy();
            }

            // Reports only on change, as a share of the full HP: 250 left of 1000 gives 0.25.
            if (_boss != null && _boss.CurrentHp != _bossHp)
            {
                _bossHp = _boss.CurrentHp;
                OnBossHPChanged?.Invoke(_bossHp.DivideFloat(_boss.Hp));
            }

            // The boss timer counts from StartWave, not from the boss's spawn.
            if (_wave.IsBoss && _time >= GlobalConfigManager.Main.BossCooldown)
            {
                FailWave();
            }
        }

        /// <summary>
        /// Each full round of the wave list multiplies the HP by WaveMultiplier and WaveMultiplierX,
        /// each taken as a whole number (DebugDamageInfo shows the factors).
        /// </summary>
        private void StartWave()
        {
            var waves = WaveConfigManager.Instance.Items;
            var number = WaveData.Data.CurrentWave.GetValue();
            // Whole rounds through the list, by integer division: with 10 configs, wave 25 gives
            // round 2.
            var round = (double)(number / waves.Count);
            _config = waves[WaveData.Data.WaveIndex];
            // WaveIndex picks the config; the wave number only sets the round.
            _wave = new Wave((int)number, WaveData.Data.WaveIndex == waves.Count - 1);
            // Truncated to a whole number: WaveMultiplier 1.5 with round 2 gives 2.25, then 2.
            _baseMult = new BigInteger(Math.Pow(GlobalConfigManager.Main.WaveMultiplier, round));
            _hardMult = new BigInteger(Math.Pow(GlobalConfigManager.Main.WaveMultiplierX, round));
            _spawned = 0;
            _killed = 0;
            _time = 0f;
            OnWaveStarted?.Invoke(_wave);
        }

        /// <summary>
        /// The wave's enemy ids take turns.
        /// </summary>
        private void SpawnEnemy()
        {
            // Ids are picked before _spawned is raised: with Enemies {a, b}, spawns go a, b, a. An
            // empty Enemies array throws DivideByZeroException.
            var id = _config.Enemies[_spawned++ % _config.Enemies.Length];
            // HpCoefficient scales the wave's HP per enemy type before the round multipliers.
            var baseHp = _config.Hp.GetValue().MultiplyByFloat(EnemyConfigManager.Instance.GetById(id).HpCoefficient);
            var hp = baseHp * _baseMult * _hardMult;
            DebugDamageInfo.Instance.SetFormula(baseHp.ToPrettyString(), _baseMult, _hardMult, hp.ToPrettyString());
            var enemy = EnemyController.Instance.SpawnEnemy(new EnemySpawn { Hp = hp, Id = id });
            _enemies.Add(enemy);
            // In a boss wave every spawn replaces _boss, so the last one spawned is tracked.
            if (_wave.IsBoss)
            {
                _boss = enemy;
                _bossHp = hp;
            }
        }

        private void OnEnemyKilled(EnemyBehaviour enemy)
        {
            // Enemies of an earlier wave, or ones already counted, are not in the list and change
            // nothing.
            if (!_enemies.Remove(enemy))
            {
                return;
            }

            _killed++;
            OnWaveProgressChanged?.Invoke((float)_killed / _config.EnemiesAmount);
            // Each tracked enemy is removed once, so this is reached once per wave.
            if (_killed == _config.EnemiesAmount)
            {
                // EndWave clears the wave before listeners hear of it, and MoveWave saves the next
                // position.
                var wave = EndWave();
                OnWaveCompleted?.Invoke(wave);
                MoveWave(1);
            }
        }

        /// <summary>
        /// The wave's enemies leave and the previous wave comes next.
        /// </summary>
        private void FailWave()
        {
            var wave = EndWave();
            OnWaveFailed?.Invoke(wave);
            // OnWaveFailed fires while these enemies are still on the field.
            foreach (var enemy in _enemies)
            {
                EnemyController.Instance.RemoveEnemy(enemy);
            }

            _enemies.Clear();
            // From index 0, step -1 wraps to the last config through the + count in MoveWave.
            MoveWave(-1);
        }

        private Wave EndWave()
        {
            var wave = _wave;
            _wave = null;
            _boss = null;
            // Reset so the next wave waits the full WaveStartDelay.
            _time = 0f;
            return wave;
        }

        /// <summary>
        /// CurrentWave counts on; WaveIndex follows it round the list.
        /// </summary>
        private void MoveWave(int step)
        {
            var count = WaveConfigManager.Instance.Items.Count;
            WaveData.Data.CurrentWave = new SerializedBigInteger(WaveData.Data.CurrentWave.GetValue() + step);
            // With 5 configs at index 0 and step -1: (0 - 1 + 5) % 5 = 4.
            WaveData.Data.WaveIndex = (WaveData.Data.WaveIndex + step + count) % count;
            // Saved at once, so the new position survives quitting.
            WaveData.Save();
        }
    }
}
