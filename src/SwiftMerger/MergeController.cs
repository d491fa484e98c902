using System;
using UnityEngine;
using UnityEngine.UI;

namespace SwiftMerger
{
    /// <summary>
    /// The merge board: its slots, dragging and the button that buys the suggested item.
    /// </summary>
    public class MergeController : SingletonBehaviour<MergeController>
    {
        [SerializeField] private Button _buyButton;

        /// <summary>
        /// Raised when a dragged item was sent off the board and its activation succeeded.
        /// </summary>
        public event Action<IMergeItem> OnItemActivated;

        public Button BuyButton => _buyButton;

        public bool CanDrag { get; set; } = true;

        public bool CanBuySuggested { get; set; } = true;

        public void EnableAllSlots(bool enable)
        {
        }

        public int GetFreeSlotAmount()
        {
            return 0;
        }
    }
}
