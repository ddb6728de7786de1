/*
 * Runs one sync job over EngineData in four steps: attach providers, compare, report, transfer.
 * PerformCompare fills CompareResultData from a compare strategy chosen by data type and sync
 * mode. ReportCompareResult and Transfer read that property, so calling them first reports zero
 * items and transfers nothing. Transfer picks a transfer strategy by the same keys. It then either
 * sends items one at a time, recording failures in EngineData.Errors, or hands each status group
 * to the strategy in one call. Cancellation is read from SyncEngineHelper.Instance.IsCanceled and
 * reported as Canceled results.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;

namespace SyncLibrary.Framework
{
    public abstract class SyncExecutor
    {
        public SyncEngineData EngineData { get; set; }

        /// <summary>
        /// Built anew from the SyncEngineHelper factory on every read, keyed by
        /// EngineData.SyncDataType and SyncMode, so EngineData must be set first.
        /// </summary>
        public ISyncCompareStrategy CompareStrategy
        {
            get
            {
                return SyncEngineHelper.Instance.GetService<SyncCompareStrategyFactory>().CreateInstance(this.EngineData.SyncDataType, this.EngineData.SyncMode);
            }
        }

        protected SyncExecutor() { }

        protected SyncExecutor(SyncEngineData engineData)
        {
            this.EngineData = engineData;
        }

        public abstract void CreateOrAttachProviders();

        public abstract void PerformCompare();

        public abstract void ReportCompareResult();

        public abstract void Transfer();
    }

    public abstract class SyncExecutor<T> : SyncExecutor where T : class
    {
        /// <summary>
        /// Set by PerformCompare. It may be a lazy sequence, and every Count call and loop below
        /// enumerates it again.
        /// </summary>
        public IEnumerable<SyncCompareResultData<T>> CompareResultData { get; set; }
        /// <summary>
        /// Decides which source and target items are the same item; PerformCompare throws if it is
        /// not set.
        /// </summary>
        public IEqualityComparer<T> Comparer { get; set; }

        protected SyncExecutor()
            : base() { }
        protected SyncExecutor(SyncEngineData engineData)
            : base(engineData) { }
        
        public override void PerformCompare()
        {
            if (this.Comparer == null)
            {
                throw new NotImplementedException("please provide Comparer method");
            }

            // The source and target data providers are taken from EngineData and passed to the
            // strategy as they are.
            this.CompareResultData =
                CompareStrategy.Compare<T>(
                this.EngineData.SourceDataProvider,
                this.EngineData.TargetDataProvider,
                this.Comparer);
        }

        public override void ReportCompareResult()
        {
            // Only an AskForMe job with at least one UpdatedOnSource item prompts, and it prompts
            // just once however many such items there are.
            if (this.EngineData.SyncReminder == SyncReminder.AskForMe && this.CompareResultData != null)
            {
                var updatedOnSourceItem = this.CompareResultData.FirstOrDefault(item => item.ItemStatus == SyncItemStatus.UpdatedOnSource);
                if (updatedOnSourceItem != null)
                {
                    // Any answer other than OverwriteSource or OverwriteTarget leaves SyncReminder
                    // at AskForMe.
                    var reminder = this.EngineData.ReminderCallback();
                    if (reminder == SyncReminder.OverwriteSource || reminder == SyncReminder.OverwriteTarget)
                    {
                        this.EngineData.SyncReminder = reminder;
                    }
                }
            }

            // Listeners get a total even when there is nothing to do: zero for a null or empty
            // comparison.
            if (this.CompareResultData == null || this.CompareResultData.Count() == 0)
            {
                System.Diagnostics.Trace.TraceInformation("No Item Update.");
                this.EngineData.ReportSyncItemsTotalCountChanged(new SyncItemsTotalCountChangedEventArgs(0));
                return;
            }

            this.EngineData.ReportSyncItemsTotalCountChanged(new SyncItemsTotalCountChangedEventArgs(this.CompareResultData.Count()));
        }

        public override void Transfer()
        {
            // When there is no comparison result, no transfer strategy is created and no events
            // are raised.
            if (this.CompareResultData == null || this.CompareResultData.Count() == 0)
            {
                return;
            }

            var syncTransferStrategyFactory = SyncEngineHelper.Instance.GetService<SyncTransferStrategyFactory>();
            // The strategy's IsCollection flag decides whether it receives whole status groups or
            // single items.
            var strategy = syncTransferStrategyFactory.CreateInstance(this.EngineData.SyncDataType, this.EngineData.SyncMode, this.EngineData.SourceTransferProvider, this.EngineData.TargetTransferProvider);
            if (strategy.IsCollection)
            {
                this.TransferByGroup(strategy);
                return;
            }

            this.TransferByItem(strategy);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore Error to let max items executed.")]
        private void TransferByItem(SyncTransferStrategy transferStrategy)
        {
            // This loop raises a working event for each item. It raises a completion event only
            // when the item is cancelled or skipped; it raises none for an item that is
            // transferred.
            foreach (SyncCompareResultData<T> item in this.CompareResultData)
            {
                // Each item waits 10 ms before its cancel check and transfer.
                Thread.Sleep(10);
                // After cancellation the loop keeps going and reports Canceled for every remaining
                // item, so each one still gets exactly one completion report.
                if (SyncEngineHelper.Instance.IsCanceled)
                {
                    this.EngineData.ReportSyncItemRunCompleted(new SyncItemRunCompletedEventArgs(SyncItemOperationResult.Canceled));
                    continue;
                }

                try
                {
                    var workingArgs = new SyncItemWorkingEventArgs(item, item.ItemStatus);
                    this.EngineData.ReportSyncItemWorking(workingArgs);
                    // A handler that sets IsCancel skips this item's transfer, and the item is
                    // reported as Succeeded.
                    if (workingArgs.IsCancel){
                        this.EngineData.ReportSyncItemRunCompleted(new SyncItemRunCompletedEventArgs(
                            SyncItemOperationResult.Succeeded));
                        continue;
                    }

                    // The status picks the strategy method. DeletedUpdateOnBoth has no branch and
                    // is passed over without a transfer.
                    if (item.ItemStatus == SyncItemStatus.NewOnSource)
                    {
                        transferStrategy.TransferNewItemOnSource<T>(item.Data);
                    }
                    else if (item.ItemStatus == SyncItemStatus.NewOnTarget)
                    {
                        transferStrategy.TransferNewItemOnTarget<T>(item.Data);
                    }
                    else if (item.ItemStatus == SyncItemStatus.NewOnBoth)
                    {
                        transferStrategy.TransferNewItemOnBoth<T>(item.Data);
                    }
                    else if (item.ItemStatus == SyncItemStatus.UpdatedOnSource)
                    {
                        transferStrategy.TransferUpdateItemOnSource<T>(item.Data);
                    }
                    else if (item.ItemStatus == SyncItemStatus.UpdatedOnTarget)
                    {
                        transferStrategy.TransferUpdateItemOnTarget<T>(item.Data);
                    }
                    else if (item.ItemStatus == SyncItemStatus.UpdatedOnBoth)
                    {
                        transferStrategy.TransferUpdateItemOnBoth<T>(item.Data);
                    }
                    else if (item.ItemStatus == SyncItemStatus.DeletedOnSource)
                    {
                        transferStrategy.TransferDeleteItemOnSource<T>(item.Data);
                    }
                    else if (item.ItemStatus == SyncItemStatus.DeletedOnTarget)
                    {
                        transferStrategy.TransferDeleteItemOnTarget<T>(item.Data);
                    }
                    else if (item.ItemStatus == SyncItemStatus.DeletedOnBoth)
                    {
                        transferStrategy.TransferDeleteItemOnBoth<T>(item.Data);
                    }
                    else if (item.ItemStatus == SyncItemStatus.NewerOnSource)
                    {
                        transferStrategy.TransferNewerOnSource<T>(item.Data);
                    }
                    else if (item.ItemStatus == SyncItemStatus.NewerOnTarget)
                    {
                        transferStrategy.TransferNewerOnTarget<T>(item.Data);
                    }
                }
                catch (NullReferenceException ex)
                {
                    // Errors are recorded by message and the loop moves on, so one failing item
                    // does not stop the rest. This includes the NotImplementedException thrown by
                    // strategy methods that a subclass does not override.
                    this.EngineData.Errors.Add(ex.Message);
                }
                catch (Exception ex)
                {
                    this.EngineData.Errors.Add(ex.Message);
                }
            }
        }
        
        /// <summary>
        /// Statuses are visited in the fixed order given by GetAllSyncItemStatus. Each status's
        /// strategy method is called with the whole group as one argument, even when the group is
        /// empty. Exceptions are not caught here, so they propagate out of Transfer.
        /// </summary>
        private void TransferByGroup(SyncTransferStrategy transferStrategy)
        {
            foreach (var status in SyncExecutor<T>.GetAllSyncItemStatus())
            {
                var transferAction = SyncExecutor<T>.TransferGroup(transferStrategy, status);
                // Where is lazy, so the group is filtered again each time it is counted or
                // enumerated.
                var groupByFilterData = this.CompareResultData.Where(item => item.ItemStatus == status);

                // Cancellation is checked only between groups. It reports Canceled once per item
                // of the current group and then stops, so later groups get no reports.
                if (SyncEngineHelper.Instance.IsCanceled)
                {
                    for (int i = 0; i < groupByFilterData.Count(); i++)
                    {
                        this.EngineData.ReportSyncItemRunCompleted(new SyncItemRunCompletedEventArgs(SyncItemOperationResult.Canceled));
                    }
                    break;
                }

                transferAction(groupByFilterData);
            }
        }

        /// <summary>
        /// Binds the strategy's generic method for a status with its type argument set to the
        /// group's sequence type, so the strategy receives the whole group as its data. It returns
        /// null for a status with no case, but GetAllSyncItemStatus lists only statuses that have
        /// one.
        /// </summary>
        private static Action<IEnumerable<SyncCompareResultData<T>>> TransferGroup(SyncTransferStrategy transferStrategy, SyncItemStatus status)
        {
            switch (status)
            {
                case SyncItemStatus.NewOnSource:
                    return transferStrategy.TransferNewItemOnSource<IEnumerable<SyncCompareResultData<T>>>;

                case SyncItemStatus.NewOnTarget:
                    return transferStrategy.TransferNewItemOnTarget<IEnumerable<SyncCompareResultData<T>>>;

                case SyncItemStatus.NewOnBoth:
                    return transferStrategy.TransferNewItemOnBoth<IEnumerable<SyncCompareResultData<T>>>;

                case SyncItemStatus.UpdatedOnSource:
                    return transferStrategy.TransferUpdateItemOnSource<IEnumerable<SyncCompareResultData<T>>>;

                case SyncItemStatus.UpdatedOnTarget:
                    return transferStrategy.TransferUpdateItemOnTarget<IEnumerable<SyncCompareResultData<T>>>;

                case SyncItemStatus.UpdatedOnBoth:
                    return transferStrategy.TransferUpdateItemOnBoth<IEnumerable<SyncCompareResultData<T>>>;

                case SyncItemStatus.DeletedOnSource:
                    return transferStrategy.TransferDeleteItemOnSource<IEnumerable<SyncCompareResultData<T>>>;

                case SyncItemStatus.DeletedOnTarget:
                    return transferStrategy.TransferDeleteItemOnTarget<IEnumerable<SyncCompareResultData<T>>>;

                case SyncItemStatus.DeletedOnBoth:
                    return transferStrategy.TransferDeleteItemOnBoth<IEnumerable<SyncCompareResultData<T>>>;

                case SyncItemStatus.NewerOnSource:
                    return transferStrategy.TransferNewerOnSource<IEnumerable<SyncCompareResultData<T>>>;

                case SyncItemStatus.NewerOnTarget:
                    return transferStrategy.TransferNewerOnTarget<IEnumerable<SyncCompareResultData<T>>>;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds a new list on each call. This order is the order in which groups are transferred:
        /// new, updated, deleted, then newer.
        /// </summary>
        private static IList<SyncItemStatus> GetAllSyncItemStatus()
        {
            IList<SyncItemStatus> syncItemStatusList = new List<SyncItemStatus>();

            syncItemStatusList.Add(SyncItemStatus.NewOnSource);
            syncItemStatusList.Add(SyncItemStatus.NewOnTarget);
            syncItemStatusList.Add(SyncItemStatus.NewOnBoth);

            syncItemStatusList.Add(SyncItemStatus.UpdatedOnSource);
            syncItemStatusList.Add(SyncItemStatus.UpdatedOnTarget);
            syncItemStatusList.Add(SyncItemStatus.UpdatedOnBoth);

            syncItemStatusList.Add(SyncItemStatus.DeletedOnSource);
            syncItemStatusList.Add(SyncItemStatus.DeletedOnTarget);
            syncItemStatusList.Add(SyncItemStatus.DeletedOnBoth);

            syncItemStatusList.Add(SyncItemStatus.NewerOnSource);
            syncItemStatusList.Add(SyncItemStatus.NewerOnTarget);

            return syncItemStatusList;
        }
    }
}
