/*
 * Holds the configuration and outcome of one sync job and raises its progress events. The caller
 * sets the mode, data type, reminder and handlers. The executor's CreateOrAttachProviders fills
 * the four provider slots, which the engine reads right after that call. Compare and transfer code
 * report progress through the three Report methods and add messages to Errors, which the caller
 * reads after Execute.
 */
using System;
using System.Collections.Generic;

namespace SyncLibrary.Framework
{
    public class SyncEngineData
    {
        public SyncEngineData()
        {
            // Errors starts empty and can't be replaced, so the list the caller holds is the same
            // one filled during Execute.
            this.Errors = new List<string>();
        }

        public event EventHandler<SyncItemsTotalCountChangedEventArgs> SyncItemsTotalCountChanged;
        public event EventHandler<SyncItemWorkingEventArgs> SyncItemWorking;
        public event EventHandler<SyncItemRunCompletedEventArgs> SyncItemRunCompleted;

        public ISyncDataProvider SourceDataProvider { get; set; }
        public ISyncDataProvider TargetDataProvider { get; set; }
        public ISyncTransferProvider SourceTransferProvider { get; set; }
        public ISyncTransferProvider TargetTransferProvider { get; set; }
        public SyncDataType SyncDataType { get; set; }
        public SyncMode SyncMode { get; set; }
        /// <summary>
        /// With AskForMe, the answer of ReminderCallback is stored back here, as the engine tests
        /// show.
        /// </summary>
        public SyncReminder SyncReminder { get; set; }
        public Func<SyncReminder> ReminderCallback { get; set; }
        public IList<string> Errors { get; private set; }

        public void ReportSyncItemsTotalCountChanged(SyncItemsTotalCountChangedEventArgs e)
        {
            // An event with no subscriber is skipped rather than invoked.
            if (this.SyncItemsTotalCountChanged != null)
            {
                this.SyncItemsTotalCountChanged(this, e);
            }
        }

        public void ReportSyncItemWorking(SyncItemWorkingEventArgs e)
        {
            if (this.SyncItemWorking != null)
            {
                this.SyncItemWorking(this, e);
            }
        }

        public void ReportSyncItemRunCompleted(SyncItemRunCompletedEventArgs e)
        {
            if (this.SyncItemRunCompleted != null)
            {
                this.SyncItemRunCompleted(this, e);
            }
        }
    }

    public class SyncItemsTotalCountChangedEventArgs : EventArgs
    {
        public SyncItemsTotalCountChangedEventArgs(int totalCount)
        {
            this.TotalCount = totalCount;
        }

        public int TotalCount { get; private set; }
    }

    public class SyncItemWorkingEventArgs : EventArgs
    {
        public SyncItemWorkingEventArgs(object item, SyncItemStatus itemStatus)
        {
            this.Item = item;
            this.ItemStatus = itemStatus;
        }

        public object Item { get; private set; }
        public SyncItemStatus ItemStatus { get; private set; }
        /// <summary>
        /// A handler that sets this to true skips the transfer of that item, yet its completion
        /// still reports Succeeded, as the engine tests show.
        /// </summary>
        public bool IsCancel { get; set; }
    }

    public class SyncItemRunCompletedEventArgs : EventArgs
    {
        public SyncItemRunCompletedEventArgs(SyncItemOperationResult result)
        {
            this.Result = result;
        }

        public SyncItemOperationResult Result { get; private set; }
    }
}
