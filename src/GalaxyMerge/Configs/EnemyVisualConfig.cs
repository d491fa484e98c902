/*
 * Pairs an enemy visual config entry with a single prefab reference.
 */
using System;
using UnityEngine;

namespace GalaxyMerge.Configs
{
    [Serializable]
	public class EnemyVisualConfig : Config
    {
        public GameObject prefab;
    }
}
