using System;
using System.Collections.Generic;
using UnityEngine;

namespace SwiftGoogleSheetParser
{
    /// <summary>
    /// A config manager for a sheet of one row, reached through Main. Made and loaded like
    /// SheetDictionarySingleton (format: see SheetParser).
    /// </summary>
    public abstract class SheetSingleton<TItem, TSelf> : DownloadableObject, ILoadable
        where TSelf : SheetSingleton<TItem, TSelf>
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

        public static TItem Main
        {
            get { return Instance.Items[0]; }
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
    }
}
