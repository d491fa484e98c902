/*
 * Describes one enemy wave: its enemy strings, count, big-integer Hp and on-screen cap. It
 * implements IUniqueItem directly instead of deriving from Config.
 */
using System;
using GalaxyMerge.Model;
using SwiftGoogleSheetParser;
using UnityEngine;

namespace GalaxyMerge.Configs
{
    [Serializable]
    public class WaveConfig : IUniqueItem
    {
        public string Id;
        public string[] Enemies;
        public int EnemiesAmount;
        public SerializedBigInteger Hp;
        public int MaxEnemiesOnScreen;

        public string UniqueId
        {
            get { return Id; }
        }
    }

    public class WaveInfo
    {
    }
}
