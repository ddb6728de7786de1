/*
 * An abstract factory for the pair of transfer providers used on the source and target sides,
 * tagged with a sync direction. The null variant returns a new do-nothing provider on each call
 * and leaves Direction at None.
 */
namespace SyncLibrary.Framework
{
    public abstract class SyncTransferProviderAbstractFactory
    {
        public SyncDirection Direction { get; set; }

        protected SyncTransferProviderAbstractFactory() { }

        protected SyncTransferProviderAbstractFactory(SyncDirection direction)
        {
            this.Direction = direction;
        }

        public abstract ISyncTransferProvider CreateSourceProvider();

        public abstract ISyncTransferProvider CreateTargetProvider();
    }

    internal class NullSyncTransferProviderFactory : SyncTransferProviderAbstractFactory
    {
        public override ISyncTransferProvider CreateSourceProvider()
        {
            return new NullSyncTransferProvider();
        }

        public override ISyncTransferProvider CreateTargetProvider()
        {
            return new NullSyncTransferProvider();
        }
    }
}
