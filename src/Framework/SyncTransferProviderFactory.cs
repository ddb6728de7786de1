/*
 * Returns the null provider factory for any data type and direction; subclasses override
 * CreateProvider to supply real ones.
 */
namespace SyncLibrary.Framework
{
    public class SyncTransferProviderFactory
    {
        public virtual SyncTransferProviderAbstractFactory CreateProvider(SyncDataType type, SyncDirection direction)
        {
            return new NullSyncTransferProviderFactory();
        }
    }
}
