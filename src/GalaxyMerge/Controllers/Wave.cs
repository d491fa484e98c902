namespace GalaxyMerge.Controllers
{
    /// <summary>
    /// A running wave; Index is the wave number (WaveData.CurrentWave at its start). The last wave
    /// of the list is the boss.
    /// </summary>
    public class Wave
    {
        public int Index { get; }

        /// <summary>
        /// Set only for the last config of the wave list; only such a wave runs against
        /// BossCooldown.
        /// </summary>
        public bool IsBoss { get; }

        public Wave(int index, bool isBoss)
        {
            Index = index;
            IsBoss = isBoss;
        }
    }
}
