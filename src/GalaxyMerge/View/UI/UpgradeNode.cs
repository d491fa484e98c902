using UnityEngine;

namespace GalaxyMerge.View.UI
{
    /// <summary>
    /// One mark of a progress track, lit when reached.
    /// </summary>
    public class UpgradeNode : MonoBehaviour
    {
        [SerializeField] private GameObject _upgraded;

        public void SetUpgraded(bool upgraded)
        {
            // Only the _upgraded object is toggled; the rest of the node is left as it is.
            _upgraded.SetActive(upgraded);
        }
    }
}
