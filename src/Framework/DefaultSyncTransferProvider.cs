/*
 * Gives transfer providers a base class with empty init and cleanup hooks. It also supplies a
 * provider whose three transfer methods do nothing, which NullSyncTransferProviderFactory hands
 * out for both sides.
 */
namespace SyncLibrary.Framework
{
    public abstract class DefaultSyncTransferProvider : ISyncTransferProvider
    {
        public abstract void TransferNew<T>(T data);

        public abstract void TransferUpdate<T>(T data);

        public abstract void TransferDelete<T>(T data);

        public virtual void PerformInit(SyncEngineData engineData)
        {
        }
        
        public virtual void PerformCleanup(){}
    }

    /// <summary>
    /// Accepts any data and discards it.
    /// </summary>
    public class NullSyncTransferProvider : DefaultSyncTransferProvider
    {
        public override void TransferNew<T>(T data)
        {
        }

        public override void TransferUpdate<T>(T data)
        {
        }

        public override void TransferDelete<T>(T data)
        {
        }
    }
}
