using System;
using System.Collections.Generic;
using UnityEngine;

namespace SwiftGoogleSheetParser
{
    /// <summary>
    /// A config manager holding the rows of one sheet, looked up by their UniqueId. The single
    /// instance is made on first use, named after the manager class, and loads its rows from the
    /// text resource at ResourcesFolder (format: see SheetParser).
    /// </summary>
    public abstract class SheetDictionarySingleton<TItem, TSelf> : DownloadableObject, ILoadable
        where TItem : IUniqueItem
        where TSelf : SheetDictionarySingleton<TItem, TSelf>
    {
        private static TSelf _instance;

        [SerializeField] private List<TItem> _items = new List<TItem>();
        [NonSerialized] private bool _loaded;

        public static TSelf Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = CreateInstance<TSelf>();
                    _instance.name = typeof(TSelf).Name;
                }

                if (!_instance._loaded)
                {
                    _instance.Load(null);
                }

                return _instance;
            }
        }

        public List<TItem> Items
        {
            get { return _items; }
        }

        protected abstract string ResourcesFolder { get; }

        public abstract void OnItemsDownloaded(List<TItem> items);

        protected abstract ICustomStringParser[] GetCustomParsers();

        public void Load(Action onLoad)
        {
            var text = Resources.Load<TextAsset>(ResourcesFolder).text;
            _items = SheetParser.Parse<TItem>(text, GetCustomParsers());
            _loaded = true;
            OnItemsDownloaded(_items);
            onLoad?.Invoke();
        }

        /// <summary>
        /// The first row with this id, or null.
        /// </summary>
        public TItem GetById(string id)
        {
            return _items.Find(item => item.UniqueId == id);
        }
    }
}
