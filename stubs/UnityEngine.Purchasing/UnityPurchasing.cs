// Stand-in for Unity IAP's store interfaces (the store listener and controller): a billing service
// is not rebuilt. The game's purchaser implements the listener; nothing here charges or completes a
// purchase.

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Empty here; Unity IAP's declares the initialization and purchase callbacks.
    /// </summary>
    public interface IStoreListener
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
    }

    public interface IExtensionProvider
    {
    }
}
