using System;
using System.Collections.Generic;
using UnityEngine;

namespace SwiftGoogleSheetParser
{
    /// <summary>
    /// A config manager holding the rows of one sheet, looked up by their UniqueId. The single
    /// instance is made on first use and named after the manager class; its rows come from the text
    /// resource at ResourcesFolder (format: see SheetParser), read by Load or on first use.
    /// </summary>
    public abstract class SheetDictionarySingleton<TItem, TSelf> : DownloadableObject, ILoadable
        where TItem : IUniqueItem
        where TSelf : SheetDictionarySingleton<TItem, TSelf>
    {
        private static TSelf _instance;

        [SerializeField] private List<TItem> _items = new List<TItem>();
        /// <summary>
        /// NonSerialized, so the flag is never saved with the asset. A fresh instance reads the
        /// sheet on its first Items.
        /// </summary>
        [NonSerialized] private bool _loaded;

        public static TSelf Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Made in memory, not loaded from an asset, so _items starts empty.
                    _instance = CreateInstance<TSelf>();
                    // DownloadableObject puts this name into the sheet address.
                    _instance.name = typeof(TSelf).Name;
                }

                return _instance;
            }
        }

        public List<TItem> Items
        {
            get
            {
                if (!_loaded)
                {
                    // Throws when the shipped sheet is missing or cannot be parsed.
                    Load(null);
                }

                return _items;
            }
        }

        protected abstract string ResourcesFolder { get; }

        public abstract void OnItemsDownloaded(List<TItem> items);

        protected abstract ICustomStringParser[] GetCustomParsers();

        /// <summary>
        /// Reads the shipped sheet again.
        /// </summary>
        public void Load(Action onLoad)
        {
            ApplyDownloadedText(Resources.Load<TextAsset>(ResourcesFolder).text);
            onLoad?.Invoke();
        }

        /// <summary>
        /// Replaces the items with the rows of the sheet text, then calls OnItemsDownloaded.
        /// </summary>
        protected override void ApplyDownloadedText(string text)
        {
            // Parse throws before _items is assigned, so a bad download keeps the old rows and the
            // old _loaded.
            _items = SheetParser.Parse<TItem>(text, GetCustomParsers());
            // Set before OnItemsDownloaded, so reading Items inside the handler does not load the
            // sheet again.
            _loaded = true;
            OnItemsDownloaded(_items);
        }

        /// <summary>
        /// The first row with this id, or null.
        /// </summary>
        public TItem GetById(string id)
        {
            // Goes through Items, so the first lookup loads the sheet. Ids compare by exact
            // ordinal string equality.
            return Items.Find(item => item.UniqueId == id);
        }
    }
}
