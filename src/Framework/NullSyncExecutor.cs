/*
 * An executor that does no work: it attaches no providers and transfers nothing. It leaves the
 * compare result null, so the inherited ReportCompareResult reports a total of zero.
 */
namespace SyncLibrary.Framework
{
    internal class NullSyncExecutor : SyncExecutor<object>
    {
        public NullSyncExecutor(SyncEngineData engineData)
            : base(engineData) { }
        
        public override void CreateOrAttachProviders()
        {
        }
        
        public override void PerformCompare()
        {
            this.CompareResultData = null;
        }

        public override void Transfer()
        {
        }
    }
}
