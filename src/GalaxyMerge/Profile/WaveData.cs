using System;
using GalaxyMerge.Model;

namespace GalaxyMerge.Profile
{
    /// <summary>
    /// CurrentWave counts the waves fought through; WaveIndex is the position in the wave list,
    /// which starts again after the last wave.
    /// </summary>
    public class WaveData : ProfileNode<WaveData.WaveDataContainer, WaveData>
    {
        [Serializable]
        public class WaveDataContainer
        {
            public SerializedBigInteger CurrentWave;
            /// <summary>
            /// Both move by the same step in MoveWave, so WaveIndex equals CurrentWave modulo the
            /// list length while that length stays the same.
            /// </summary>
            public int WaveIndex;
        }

        public override WaveDataContainer GetDefaultData()
        {
            return new WaveDataContainer
            {
                CurrentWave = new SerializedBigInteger(0),
                WaveIndex = 0
            };
        }
    }
}
