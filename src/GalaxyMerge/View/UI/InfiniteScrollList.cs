/*
 * Holds a reference to an item-holder prefab, but its Update and CheckScroll bodies are empty, so
 * it does nothing.
 */
using UnityEngine;

namespace GalaxyMerge.View.UI
{
    public class InfiniteScrollList : MonoBehaviour
    {
        [SerializeField] private ItemHolder _itemHolderPrefab;

        private void Update()
        {
        }

        private void CheckScroll()
        {
        }
    }
}
