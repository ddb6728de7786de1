/*
 * Declares the contracts the sync engine is built on. These are a compare strategy that turns two
 * data providers into tagged result items, data and transfer providers with init and cleanup hooks
 * around their work, a logger, and the enums that classify data type, direction and item status.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace SyncLibrary.Framework
{
    public interface ISyncCompareStrategy
    {
        /// <summary>
        /// Implementations yield one SyncCompareResultData per item, and comparer decides which
        /// source and target items count as the same item.
        /// </summary>
        IEnumerable<SyncCompareResultData<T>> Compare<T>(ISyncDataProvider sourceProvider, ISyncDataProvider targetProvider, IEqualityComparer<T> comparer) where T : class;
    }

    public interface ISyncDataProvider
    {
        // Must implemented
        void PerformInit(SyncEngineData engineData);
        
        // For custom
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "For easy to use only.")]
        IEnumerable<T> GetData<T>();

        // Clean temporary files or whatever
        void PerformCleanup();
    }

    public interface ISyncLogger
    {
        void Write(string message);
        void Write(System.Exception exception);
        void Write(SyncLoggerLevel level, string message);
        void Write(SyncLoggerLevel level, System.Exception exception);
    }

    /// <summary>
    /// SyncTransferStrategy subclasses route each tagged item to these methods on the source or the
    /// target instance.
    /// </summary>
    public interface ISyncTransferProvider
    {
        // Must implemented
        void PerformInit(SyncEngineData engineData);

        void TransferNew<T>(T data);

        void TransferUpdate<T>(T data);

        void TransferDelete<T>(T data);

        void PerformCleanup();
    }

    public enum SyncDataType
    {
        Generic,
        Photo,
        Music,
        Video,
        Document,
        Podcast,
        Contact,
        Calendar,
        Media,
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="PIM", Justification="Person Information Management")]
        PIM,
        Outlook,
        OutlookExpress,
        Lotus,
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "i", Justification = "Well known software name.")]
        iTunes,
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "WMP", Justification = "Windows Media Player.")]
        WMP,
        PC,
    }

    public enum SyncDirection
    {
        None,
        ComputerToDevice,
        DeviceToComputer,
    }

    /// <summary>
    /// SyncExecutor dispatches on these values. A new value is transferred only if it also gets
    /// branches in TransferByItem, TransferGroup and GetAllSyncItemStatus. DeletedUpdateOnBoth has
    /// none of these.
    /// </summary>
    public enum SyncItemStatus
    {
        NewOnSource,
        NewOnTarget,
        NewOnBoth,
        UpdatedOnSource,
        UpdatedOnTarget,
        UpdatedOnBoth,
        DeletedUpdateOnBoth,
        DeletedOnSource,
        DeletedOnTarget,
        DeletedOnBoth,
        NewerOnSource,
        NewerOnTarget,
    }
}
