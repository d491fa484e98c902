namespace SwiftGoogleSheetParser
{
    /// <summary>
    /// A config manager for a sheet of one row, reached through Main.
    /// </summary>
    public abstract class SheetSingleton<TItem, TSelf> : SheetDictionarySingleton<TItem, TSelf>
        where TItem : IUniqueItem
        where TSelf : SheetSingleton<TItem, TSelf>
    {
        public static TItem Main
        {
            // Only the first item is read; any later items are never reached through Main.
            get { return Instance.Items[0]; }
        }
    }
}
