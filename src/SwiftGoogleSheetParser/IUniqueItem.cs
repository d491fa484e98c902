/*
 * Items that expose a string identifier through UniqueId.
 */
namespace SwiftGoogleSheetParser
{
    public interface IUniqueItem
    {
        string UniqueId { get; }
    }
}
