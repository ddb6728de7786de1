/*
 * Default factory; its NullSyncExecutor reports a total of zero items.
 */
namespace SyncLibrary.Framework
{
    public class SyncExecutorFactory
    {
        public virtual SyncExecutor CreateInstance(SyncEngineData engineData)
        {
            return new NullSyncExecutor(engineData);
        }
    }
}
