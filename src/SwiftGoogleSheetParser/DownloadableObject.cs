using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using GalaxyMerge.Utils;
using UnityEngine;

namespace SwiftGoogleSheetParser
{
    /// <summary>
    /// An asset whose data can be fetched again from its source; onDone reports success.
    /// </summary>
    public abstract class DownloadableObject : ScriptableObject
    {
        /// <summary>
        /// Text resource holding the sheet's address, where {0} is replaced by the asset's name,
        /// e.g. "http://127.0.0.1:8765/{0}.csv".
        /// </summary>
        private const string AddressSetting = "Settings/SheetDownload";

        /// <summary>
        /// One client serves all downloads, since HttpClient is meant to be reused.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// Fetches the sheet as CSV without waiting for it. onDone runs on the main thread: true once
        /// the rows are replaced, false when the request fails or the sheet cannot be parsed, which
        /// keeps the rows as they were.
        /// </summary>
        public void StartDownloading(Action<bool> onDone)
        {
            // Throws NullReferenceException when the settings resource is missing. Any brace in
            // the address other than {0} must be doubled for string.Format.
            var address = string.Format(Resources.Load<TextAsset>(AddressSetting).text.Trim(), name);
            // Not awaited: the request runs off the main thread and FinishWhenDone polls it.
            var request = Client.GetStringAsync(address);
            // Queued from the main thread, as SwiftRoutine asks while its runner may not exist yet.
            SwiftRoutine.WaitForMainThread(() => FinishWhenDone(request, onDone));
        }

        /// <summary>
        /// Replaces the rows with those of the text (the tab-separated form that SheetParser reads);
        /// throws FormatException, before anything is replaced, when a cell cannot be read.
        /// </summary>
        protected abstract void ApplyDownloadedText(string text);

        /// <summary>
        /// Checks the request once a frame until it has finished.
        /// </summary>
        private void FinishWhenDone(Task<string> request, Action<bool> onDone)
        {
            // The check is re-queued instead of awaited, so onDone and the row changes happen on
            // the main thread. An action queued during Update runs in the next one, so this polls
            // once a frame.
            if (!request.IsCompleted)
            {
                SwiftRoutine.WaitForMainThread(() => FinishWhenDone(request, onDone));
                return;
            }

            // The request faulted or was cancelled, for example by an HTTP error status or a
            // timeout.
            if (request.Status != TaskStatus.RanToCompletion)
            {
                onDone(false);
                return;
            }

            try
            {
                ApplyDownloadedText(CsvToTabs(request.Result));
            }
            catch (FormatException)
            {
                onDone(false);
                return;
            }

            onDone(true);
        }

        /// <summary>
        /// Turns the cell separators into tabs. A quoted cell may hold commas, and "" inside it is one
        /// quote, as the sheet's CSV export writes them.
        /// </summary>
        private static string CsvToTabs(string csv)
        {
            var text = new StringBuilder(csv.Length);
            var quoted = false;
            for (int i = 0; i < csv.Length; i++)
            {
                // A doubled quote inside a quoted cell: keep one quote and skip the second.
                if (csv[i] == '"' && quoted && i + 1 < csv.Length && csv[i + 1] == '"')
                {
                    text.Append('"');
                    i++;
                }
                else if (csv[i] == '"')
                {
                    // Quotes that open or close a cell are dropped.
                    quoted = !quoted;
                }
                else
                {
                    // For example, a,"1,5",b becomes a\t1,5\tb.
                    text.Append(csv[i] == ',' && !quoted ? '\t' : csv[i]);
                }
            }

            return text.ToString();
        }
    }
}
