using System;
using UnityEngine;

namespace SwiftGoogleSheetParser
{
    /// <summary>
    /// An asset whose data can be fetched again from its source; onDone reports success.
    /// </summary>
    public abstract class DownloadableObject : ScriptableObject
    {
        /// <summary>
        /// No download source yet: reports failure at once.
        /// </summary>
        public virtual void StartDownloading(Action<bool> onDone)
        {
            onDone(false);
        }
    }
}
