/*
 * Runs each SyncEngineData in list order, one job at a time. For each job it asks the registered
 * SyncExecutorFactory for an executor and lets the executor attach providers. It then inits the
 * data providers and then the transfer providers, runs compare, report and transfer on the
 * executor, and cleans the providers up in the same order. Null providers are skipped in both the
 * init and cleanup phases. Cancel only sets the shared flag that the later steps observe.
 */
using System.Collections.Generic;

using SyncLibrary.Framework;

namespace SyncLibrary
{
    public class SyncEngine : ISyncEngine
    {
        public SyncEngine()
        {
            this.SyncEngineDataList = new List<SyncEngineData>();
        }

        public IList<SyncEngineData> SyncEngineDataList { get; private set; }

        public void Execute()
        {
            // Cleared on every run, so a cancel left over from an earlier run doesn't stop this
            // one.
            SyncEngineHelper.Instance.IsCanceled = false;
            foreach (SyncEngineData engineData in this.SyncEngineDataList)
            {
                SyncExecutor executor = SyncEngineHelper.Instance.GetService<SyncExecutorFactory>().CreateInstance(engineData);
                executor.CreateOrAttachProviders();
                // Built after CreateOrAttachProviders, which is the call that sets these slots.
                // Built earlier, the arrays would hold whatever the caller left there.
                ISyncDataProvider[] dataProviders = { engineData.SourceDataProvider, engineData.TargetDataProvider };
                ISyncTransferProvider[] transferProviders = { engineData.SourceTransferProvider, engineData.TargetTransferProvider };
                foreach (ISyncDataProvider provider in dataProviders)
                {
                    if (provider != null)
                    {
                        provider.PerformInit(engineData);
                    }
                }

                foreach (ISyncTransferProvider provider in transferProviders)
                {
                    if (provider != null)
                    {
                        provider.PerformInit(engineData);
                    }
                }

                executor.PerformCompare();
                executor.ReportCompareResult();
                executor.Transfer();

                foreach (ISyncDataProvider provider in dataProviders)
                {
                    if (provider != null)
                    {
                        provider.PerformCleanup();
                    }
                }

                foreach (ISyncTransferProvider provider in transferProviders)
                {
                    if (provider != null)
                    {
                        provider.PerformCleanup();
                    }
                }
            }
        }

        public void Cancel()
        {
            // The flag is process-wide, so this also affects any other engine running at the same
            // time.
            SyncEngineHelper.Instance.IsCanceled = true;
        }
    }
}
