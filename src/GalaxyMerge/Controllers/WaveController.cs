using System;

namespace GalaxyMerge.Controllers
{
    /// <summary>
    /// Runs the enemy waves while CanSpawnWave is set and reports their start, progress, end and
    /// the boss's hit points.
    /// </summary>
    public class WaveController : SingletonBehaviour<WaveController>
    {
        public event Action<Wave> OnWaveStarted;
        public event Action<float> OnWaveProgressChanged;
        public event Action<Wave> OnWaveCompleted;
        public event Action<Wave> OnWaveFailed;
        public event Action<float> OnBossHPChanged;

        public bool CanSpawnWave { get; set; } = true;
    }
}
