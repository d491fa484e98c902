using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Profile;
using UnityEngine;
using UnityEngine.UI;

namespace GalaxyMerge.View.UI
{
    /// <summary>
    /// Base popup/window for shop items
    /// Window shows the list of items that are configured in the google sheets
    /// </summary>
    /// <typeparam name="T">Config class (for example UpgradeConfig)</typeparam>
    /// <typeparam name="TI">Item class that inherits from ShopItem<T></typeparam>
    public abstract class ShopWindow<T, TI> : Window, IGlobalControllerListener where TI : ShopItem<T>
    {
        public List<TI> Items => _items;

        [SerializeField]
        private int _updateOrder = 60;

        /// <summary>
        /// Item prefab that MUST inherit from ShopItem<T> class
        /// </summary>
        [Space(10f)]
        [SerializeField] protected TI _itemPrefab;

        /// <summary>
        /// Container RectTransform where spawned items will go
        /// </summary>
        [SerializeField] protected RectTransform _container;
        [SerializeField] protected VerticalLayoutGroup _layoutGroup;

        /// <summary>
        /// Should return a List of configs that come from the configs manager
        /// </summary>
        /// <returns></returns>
        protected abstract List<T> GetConfigs();

        protected readonly List<TI> _items =
            new List<TI>(30);

        public int UpdateOrder => _updateOrder;

        protected override void Init()
        {
            base.Init();

            _itemPrefab.Init();
            _itemPrefab.gameObject.SetActive(false);
            GlobalController.Instance.AddListener(this);
            // Init stamps the current time as the last ad-watch time every time a window
            // initializes.
            ShopData.Data.LastAircraftForAdWatchTime = System.DateTime.Now.ToString();
        }

        /// <summary>
        /// Should be called every time the window is called to show items
        /// for example, after upgrading lvl 
        /// </summary>
        public void SetItems()
        {
            // Height is read from the prefab, so every item is assumed to match its size.
            float itemHeight = _itemPrefab.Rect.rect.height;
            var configs = GetConfigs();

            // Pooled items are hidden first so extras beyond a shorter config list stay hidden.
            foreach (var item in _items)
            {
                item.gameObject.SetActive(false);
            }

            for (int i = 0; i < configs.Count; i++)
            {
                var config = configs[i];
                TI inst;

                // Existing instances are reused by index; new ones are only created when the list
                // grows, so the pool never shrinks.
                if (i < _items.Count)
                {
                    inst = _items[i];
                }
                else
                {
                    inst = Instantiate(_itemPrefab);
                    inst.Init();
                    inst.Rect.SetParent(_container);
                    // Reset after reparenting so the container's scale and position do not carry
                    // over into the item.
                    inst.Rect.localScale = Vector3.one;
                    inst.Rect.localPosition = Vector3.zero;
                    _items.Add(inst);
                }

                inst.gameObject.SetActive(true);
                inst.SetUp(config);
            }

            float yspacing = _layoutGroup ? _layoutGroup.spacing : 0;

            // Only the shown items add height. Example: 5 configs of 100 with spacing 10 give 550.
            _container.sizeDelta = new Vector2(
                _container.sizeDelta.x,
                configs.Count * itemHeight + yspacing * configs.Count);

            OnSetUpDone();
        }

        protected virtual void OnSetUpDone()
        {
        }

        protected override void OnShow()
        {
            base.OnShow();
            SetItems();

            // Dragging in the merge field is blocked while the shop is open and restored in
            // OnHide.
            AircraftController.Instance.Merger.CanDrag = false;
        }

        protected override void OnHide()
        {
            base.OnHide();
            AircraftController.Instance.Merger.CanDrag = true;
        }

        public void SaveProfile()
        {
        }

        public void Init(GlobalController controller)
        {
        }

        public void Prepare()
        {
        }

        public void DoUpdate()
        {
        }
    }
}
