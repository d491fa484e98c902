/*
 * A shop list built as a plain component inside another window rather than as a window of its own.
 * SetItems turns the configs from GetConfigs into pooled item views and sizes the container to fit
 * them. The panel also drives a "free" flag on an optional shop icon animator. Once SetItems has
 * run, DoUpdate rebuilds the list and repeats the free check every three seconds. Subclasses
 * supply the configs and can react in OnSetUpDone.
 */
using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Profile;
using UnityEngine;
using UnityEngine.UI;
using GalaxyMerge.View.UI;

namespace GalaxyMerge.View.UI
{
    /// <summary>
    /// Base popup/window for shop items
    /// Window shows the list of items that are configured in the google sheets
    /// </summary>
    /// <typeparam name="T">Config class (for example UpgradeConfig)</typeparam>
    /// <typeparam name="TI">Item class that inherits from ShopItem<T></typeparam>
    public abstract class ShopWindowPanel<T, TI> : MonoBehaviour, IGlobalControllerListener where TI : ShopItem<T>
    {
        /// <summary>
        /// Item prefab that MUST inherit from ShopItem<T> class
        /// </summary>
        [Space(10f)]
        [SerializeField]
        protected TI _itemPrefab;

        /// <summary>
        /// Container RectTransform where spawned items will go
        /// </summary>
        [SerializeField]
        protected RectTransform _container;

        [SerializeField]
        protected VerticalLayoutGroup _layoutGroup;

        [SerializeField]
        private Animator _shopIconAnim;

        /// <summary>
        /// Holds the last result of the free check, so the animator is only touched when that
        /// result changes.
        /// </summary>
        private bool _hasFreeItem;
        /// <summary>
        /// Stays false until the first SetItems, which keeps DoUpdate from building the list on its
        /// own.
        /// </summary>
        private bool _itemsWereSet;
        /// <summary>
        /// The Time.time of the last periodic refresh in DoUpdate.
        /// </summary>
        private float _lastFreeItemCheckTime;

        public List<TI> Items => _items;

        [SerializeField]
        private int _updateOrder = 60;

        protected readonly List<TI> _items =
            new List<TI>(30);

        /// <summary>
        /// Should return a List of configs that come from the configs manager
        /// </summary>
        /// <returns></returns>
        protected abstract List<T> GetConfigs();

        public int UpdateOrder => _updateOrder;

        public virtual void Init()
        {
            // The prefab stays in the scene as the Instantiate template, so it is initialized and
            // then hidden. The panel registers with the global controller as a listener and stamps
            // LastAircraftForAdWatchTime with the current time string.
            _itemPrefab.Init();
            _itemPrefab.gameObject.SetActive(false);
            GlobalController.Instance.AddListener(this);
            ShopData.Data.LastAircraftForAdWatchTime = System.DateTime.Now.ToString();
        }

        /// <summary>
        /// Should be called every time the window is called to show items
        /// for example, after upgrading lvl 
        /// </summary>
        public void SetItems()
        {
            float itemHeight = _itemPrefab.Rect.rect.height;
            var configs = GetConfigs();

            // Instances are pooled. All are hidden first, then the first configs.Count are reused
            // or created. Extras left over from a longer earlier list stay hidden rather than
            // being destroyed.
            foreach (var item in _items)
            {
                item.gameObject.SetActive(false);
            }

            for (int i = 0; i < configs.Count; i++)
            {
                var config = configs[i];
                TI inst;

                if (i < _items.Count)
                {
                    inst = _items[i];
                }
                else
                {
                    inst = Instantiate(_itemPrefab);
                    inst.Init();
                    inst.Rect.SetParent(_container);
                    // Scale and position are reset after SetParent, which keeps world values by
                    // default.
                    inst.Rect.localScale = Vector3.one;
                    inst.Rect.localPosition = Vector3.zero;
                    _items.Add(inst);
                }

                inst.gameObject.SetActive(true);
                inst.SetUp(config);
            }

            float yspacing = _layoutGroup ? _layoutGroup.spacing : 0;

            // The height adds one spacing per config. For example, 3 configs of height 120 with
            // spacing 8 give 3*120 + 8*3 = 384.
            _container.sizeDelta = new Vector2(
                _container.sizeDelta.x,
                configs.Count * itemHeight + yspacing * configs.Count);

            _itemsWereSet = true;

            OnSetUpDone();

            CheckAvailableFreeItems();
        }

        protected virtual void OnSetUpDone()
        {
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        protected void OnShow()
        {
            SetItems();

            // Dragging on the merge board is blocked while the list shows.
            AircraftController.Instance.Merger.CanDrag = false;
        }

        public void Show()
        {
            gameObject.SetActive(true);

            // The list may still be empty here if SetItems has not run, so the check then finds
            // nothing free.
            CheckAvailableFreeItems();
        }

        public void SaveProfile()
        {
        }

        public void Init(GlobalController controller)
        {
        }

        public void Prepare()
        {
            CheckAvailableFreeItems();
        }

        private void CheckAvailableFreeItems()
        {
            if (_shopIconAnim == null)
            {
                return;
            }

            bool hadFreeItem = _hasFreeItem;
            _hasFreeItem = false;

            // Only the first free item matters. The "free" bool is set true only when the last
            // check found nothing, and set false only when the last check found an item and this
            // one does not.
            foreach (var item in Items)
            {
                if (item.CanBuyForFree())
                {
                    _hasFreeItem = true;

                    if (hadFreeItem)
                    {
                        break;
                    }

                    _shopIconAnim.SetBool("free", true);
                    break;
                }
            }

            if (!_hasFreeItem & hadFreeItem)
            {
                _shopIconAnim.SetBool("free", false);
            }
        }

        public void DoUpdate()
        {
            // This runs at most once per three seconds of Time.time, so config changes since the
            // last build show up within that delay.
            if (Time.time - _lastFreeItemCheckTime>3f)
            {
                _lastFreeItemCheckTime = Time.time;
                if (_itemsWereSet)
                {
                    SetItems();
                }

                CheckAvailableFreeItems();
            }
        }
    }
}
