/*
 * Declares the engine contract, made up of a list of job data plus Execute and Cancel, along with
 * the enums used for per-item operation results.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using SyncLibrary.Framework;

namespace SyncLibrary
{
    public interface ISyncEngine
    {
        IList<SyncEngineData> SyncEngineDataList { get; }

        void Execute();

        void Cancel();
    }

    public enum SyncItemOperationType
    {
        Unknown = 0,
        Add = 1,
        Update = 2,
        Delete = 3
    }

    /// <summary>
    /// SyncExecutor reports Canceled for items stopped by cancellation and Succeeded for items a
    /// handler skipped. The explicit values keep each member's number fixed if members are
    /// reordered.
    /// </summary>
    public enum SyncItemOperationResult
    {
        Unknown = 0,
        Succeeded = 1,
        Failed = 2,
        Skipped = 3,
        Canceled = 4,
        DeviceSpaceFull = 5,
        ComputerSpaceFull = 6,
        AccessDenied = 7,
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Transcoding")]
        TranscodingFailed = 8,
        FileNotFound = 9,
        SourceFileOffline = 10,
        LowSystemPartitionSpace = 11,
        DeviceOffline = 12,
        CloudOffline = 13,
    }

    public enum SyncOutlookResult
    {
        None,
        Outlook,
        Express,
    }
}
