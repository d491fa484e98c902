using System.Collections.Generic;
using UnityEngine;

namespace GalaxyMerge.Controllers
{
    /// <summary>
    /// Singleton that pools behaviours made from prefabs, one prefab per config. The prefab list
    /// follows the order of GetConfigs.
    /// </summary>
    public abstract class BehaviourController<TBehaviour, TConfig, TSelf> : SingletonBehaviour<TSelf>
        where TBehaviour : MonoBehaviour
        where TSelf : BehaviourController<TBehaviour, TConfig, TSelf>
    {
        /// <summary>
        /// Entry i is the prefab for GetConfigs()[i]; reordering either list breaks the match.
        /// </summary>
        [SerializeField] private List<TBehaviour> _prefabs = new List<TBehaviour>();

        /// <summary>
        /// Every instance made per config, active or not; the active ones are in use.
        /// </summary>
        private readonly Dictionary<TConfig, List<TBehaviour>> _pool = new Dictionary<TConfig, List<TBehaviour>>();

        public abstract List<TConfig> GetConfigs();

        public TBehaviour GetPrefab(TConfig config)
        {
            return _prefabs[GetConfigs().IndexOf(config)];
        }

        /// <summary>
        /// Reuses an inactive instance made for this config, or makes a new one under this object.
        /// The result is active.
        /// </summary>
        public TBehaviour PickFromPool(TConfig config)
        {
            if (!_pool.TryGetValue(config, out var instances))
            {
                instances = new List<TBehaviour>();
                _pool.Add(config, instances);
            }

            foreach (var instance in instances)
            {
                if (!instance.gameObject.activeSelf)
                {
                    // Activated before it is returned, so the next pick does not hand out the same
                    // instance.
                    instance.gameObject.SetActive(true);
                    return instance;
                }
            }

            var created = Instantiate(GetPrefab(config), transform);
            created.gameObject.SetActive(true);
            instances.Add(created);
            return created;
        }
    }
}
