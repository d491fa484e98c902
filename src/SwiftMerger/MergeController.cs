using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SwiftMerger
{
    /// <summary>
    /// The merge board: its slots, its items and dragging them with the pointer. A release onto an
    /// item of the same level merges the two, onto an empty slot moves the item, above the board
    /// activates it, onto the sell zone sells it; anywhere else the item goes back to its slot. A
    /// tap opens a boxed item (IMergerListener.Unlock) or brings an activated one back to its slot.
    /// Init hands in the listener and the items' factory.
    /// </summary>
    public class MergeController : SingletonBehaviour<MergeController>
    {
        [SerializeField] private Button _buyButton;

        /// <summary>
        /// The board positions; a slot is enabled while its object is active.
        /// </summary>
        [SerializeField] private List<Transform> _slots = new List<Transform>();

        /// <summary>
        /// World size of a slot and of an item: a press within half of it picks the item.
        /// </summary>
        [SerializeField] private float _slotSize = 1f;

        /// <summary>
        /// A release within a slot size of it sells the item, when the listener allows it.
        /// </summary>
        [SerializeField] private Transform _sellZone;

        /// <summary>
        /// Every item the board still owns, activated ones included; selling or merging removes
        /// one.
        /// </summary>
        private readonly List<IMergeItem> _items = new List<IMergeItem>();
        private IMergerListener _listener;
        private IMergingItemsFactory _factory;
        private IMergeItem _pressedItem;
        private Vector3 _pressPosition;
        private bool _isDragging;

        /// <summary>
        /// Raised when a dragged item was sent off the board and its activation succeeded.
        /// </summary>
        public event Action<IMergeItem> OnItemActivated;

        public Button BuyButton => _buyButton;

        public bool CanDrag { get; set; } = true;

        public bool CanBuySuggested { get; set; } = true;

        public void Init(IMergerListener listener, IMergingItemsFactory factory)
        {
            _listener = listener;
            _factory = factory;
        }

        /// <summary>
        /// Makes an item through the factory and puts it on the board at slot.
        /// </summary>
        public IMergeItem AddItem(int level, SlotInfo slot)
        {
            // Needs Init first; the slot is not checked for being free or enabled.
            var item = _factory.Create(level, slot);
            item.Transform.SetParent(transform);
            item.Transform.position = GetSlotPosition(slot);
            _items.Add(item);
            return item;
        }

        public Vector3 GetSlotPosition(SlotInfo slot)
        {
            return _slots[slot.Index].position;
        }

        /// <summary>
        /// The first enabled slot without an item, or null when there is none.
        /// </summary>
        public SlotInfo GetFreeSlot()
        {
            for (var i = 0; i < _slots.Count; i++)
            {
                if (IsFree(i))
                {
                    return new SlotInfo { Index = i };
                }
            }

            return null;
        }

        public void EnableAllSlots(bool enable)
        {
            foreach (var slot in _slots)
            {
                slot.gameObject.SetActive(enable);
            }
        }

        public int GetFreeSlotAmount()
        {
            var amount = 0;
            for (var i = 0; i < _slots.Count; i++)
            {
                if (IsFree(i))
                {
                    amount++;
                }
            }

            return amount;
        }

        private bool IsFree(int index)
        {
            // A disabled slot is never free, even when empty.
            return _slots[index].gameObject.activeSelf && GetItemInSlot(index) == null;
        }

        /// <summary>
        /// An activated item keeps its slot until it comes back.
        /// </summary>
        private IMergeItem GetItemInSlot(int index)
        {
            return _items.Find(item => item.Slot.Index == index);
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Press();
            }
            else if (_pressedItem != null && Input.GetMouseButtonUp(0))
            {
                Release();
            }
            else if (_pressedItem != null)
            {
                Drag();
            }
        }

        private void Press()
        {
            // Reset first, so a blocked press or one on empty space leaves nothing pressed.
            _pressedItem = null;
            _isDragging = false;
            if (!CanDrag)
            {
                return;
            }

            _pressPosition = GetPointerPosition();
            // Activated items can be picked too, so a tap brings them back.
            _pressedItem = _items.Find(item => IsWithinSlotSize(item.Transform.position, _pressPosition));
        }

        /// <summary>
        /// The drag starts once the pointer has moved a quarter of a slot away from the press.
        /// </summary>
        private void Drag()
        {
            var position = GetPointerPosition();
            if (!_isDragging)
            {
                // An activated item is never dragged. With _slotSize 1 the drag starts 0.25 units
                // from the press.
                if (_pressedItem.IsActivated || Vector3.Distance(position, _pressPosition) < _slotSize / 4f)
                {
                    return;
                }

                _isDragging = true;
                _pressedItem.OnStartDragging();
            }

            _pressedItem.ProcessDragging(position, transform);
        }

        private void Release()
        {
            var item = _pressedItem;
            // Cleared before any listener call so later frames neither drag nor release this item
            // again.
            _pressedItem = null;
            if (!_isDragging)
            {
                if (item.IsActivated)
                {
                    ReturnToSlot(item);
                }
                else
                {
                    _listener.Unlock(item);
                }

                return;
            }

            item.OnStopDragging();
            var position = GetPointerPosition();
            // -1 when the pointer is over no enabled slot.
            var index = _slots.FindIndex(slot => slot.gameObject.activeSelf && IsWithinSlotSize(slot.position, position));
            var other = index < 0 ? null : GetItemInSlot(index);
            // Checked first: above the board wins over any slot or the sell zone.
            if (position.y > GetBoardTop())
            {
                Activate(item);
            }
            else if (IsWithinSlotSize(_sellZone.position, position) && _listener.CanSell(item))
            {
                // Removed before SellItem so GetFreeSlot already counts its slot free.
                _items.Remove(item);
                _listener.SellItem(item);
            }
            else if (index >= 0 && other == null)
            {
                // A drop on the item's own slot never gets here: GetItemInSlot finds the item
                // itself.
                var oldSlot = item.Slot;
                item.Slot = new SlotInfo { Index = index };
                item.Transform.position = GetSlotPosition(item.Slot);
                _listener.OnItemSlotChanged(item, oldSlot, item.Slot);
            }
            else if (other != null && other != item && !other.IsActivated && other.Level == item.Level &&
                     item.ReadyToBeMerged() && other.ReadyToBeMerged())
            {
                // Both leave _items before OnItemsMerged, so their slots read as free to the
                // listener.
                _items.Remove(item);
                _items.Remove(other);
                _listener.OnItemsMerged(item, other);
            }
            else
            {
                ReturnToSlot(item);
            }
        }

        private void Activate(IMergeItem item)
        {
            // A refused activation puts the item back and raises no event.
            _listener.OnItemActivated(item, out var success);
            if (!success)
            {
                ReturnToSlot(item);
                return;
            }

            item.IsActivated = true;
            OnItemActivated?.Invoke(item);
        }

        private void ReturnToSlot(IMergeItem item)
        {
            item.IsActivated = false;
            item.Transform.position = GetSlotPosition(item.Slot);
            _listener.OnItemReturnedToSlot(item);
        }

        /// <summary>
        /// The top edge of the highest slot.
        /// </summary>
        private float GetBoardTop()
        {
            // With no slots this stays float.MinValue, so every drag release activates; disabled
            // slots count too. Slots at y 0 and 2 with _slotSize 1 give 2.5.
            var top = float.MinValue;
            foreach (var slot in _slots)
            {
                top = Mathf.Max(top, slot.position.y + _slotSize / 2f);
            }

            return top;
        }

        private bool IsWithinSlotSize(Vector3 center, Vector3 position)
        {
            // Edges count and z is ignored: with _slotSize 1, a point 0.5 off on both axes still
            // hits.
            return Mathf.Abs(center.x - position.x) <= _slotSize / 2f && Mathf.Abs(center.y - position.y) <= _slotSize / 2f;
        }

        private Vector3 GetPointerPosition()
        {
            var position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // ScreenToWorldPoint keeps the camera's depth; pinning z to the board's keeps
            // distances and drag positions in its plane.
            position.z = transform.position.z;
            return position;
        }
    }
}
