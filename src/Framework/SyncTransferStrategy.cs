/*
 * Turns each item status into calls on the source and target transfer providers, with one strategy
 * class per sync mode. The base class throws NotImplementedException for every status, so a
 * subclass handles only the statuses it overrides. Under per-item transfer, an unhandled status
 * ends up as a message in EngineData.Errors. SyncTransferStrategyFactory picks the class from the
 * sync mode alone. IsCollection is false unless a subclass sets it, and it tells SyncExecutor
 * whether the methods get one item's data or a whole status group.
 */
using System;

namespace SyncLibrary.Framework
{
    public abstract class SyncTransferStrategy
    {
        /// <summary>
        /// Read by SyncExecutor.Transfer: when true, each method receives an IEnumerable of
        /// SyncCompareResultData instead of a single item's Data.
        /// </summary>
        public bool IsCollection { get; set; }
        public ISyncTransferProvider SourceTransferProvider { get; set; }
        public ISyncTransferProvider TargetTransferProvider { get; set; }
        
        /// <summary>
        /// Stores the two providers the subclasses call; the factory passes them straight from
        /// EngineData.
        /// </summary>
        protected SyncTransferStrategy(ISyncTransferProvider sourceProvider, ISyncTransferProvider targetProvider)
        {
            this.SourceTransferProvider = sourceProvider;
            this.TargetTransferProvider = targetProvider;
        }

        /// <summary>
        /// Every base method throws, so a status the subclass does not override fails instead of
        /// silently skipping the item.
        /// </summary>
        public virtual void TransferNewItemOnSource<T>(T data) 
        {
            throw new NotImplementedException();
        }

        public virtual void TransferNewItemOnTarget<T>(T data) 
        {
            throw new NotImplementedException();
        }

        public virtual void TransferNewItemOnBoth<T>(T data) 
        {
            throw new NotImplementedException();
        }

        public virtual void TransferUpdateItemOnSource<T>(T data) 
        {
            throw new NotImplementedException();
        }

        public virtual void TransferUpdateItemOnTarget<T>(T data) 
        {
            throw new NotImplementedException();
        }

        public virtual void TransferUpdateItemOnBoth<T>(T data) 
        {
            throw new NotImplementedException();
        }

        public virtual void TransferDeleteItemOnSource<T>(T data) 
        {
            throw new NotImplementedException();
        }

        public virtual void TransferDeleteItemOnTarget<T>(T data) 
        {
            throw new NotImplementedException();
        }

        public virtual void TransferDeleteItemOnBoth<T>(T data) 
        {
            throw new NotImplementedException();
        }

        public virtual void TransferNewerOnSource<T>(T data) 
        {
            throw new NotImplementedException();
        }

        public virtual void TransferNewerOnTarget<T>(T data) 
        {
            throw new NotImplementedException();
        }
        
        /// <summary>
        /// PerformCleanup also throws unless it is overridden, and none of the strategies here
        /// override it.
        /// </summary>
        public virtual void PerformCleanup()
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Overrides the new, update and delete methods with no-ops. TransferNewerOnSource,
    /// TransferNewerOnTarget and PerformCleanup still throw from the base.
    /// </summary>
    public class NullSyncTransferStrategy : SyncTransferStrategy
    {
        public NullSyncTransferStrategy(ISyncTransferProvider sourceProvider, ISyncTransferProvider targetProvider)
            : base(sourceProvider, targetProvider)
        {
            // The null strategy takes items one at a time.
            this.IsCollection = false;
        }

        public override void TransferDeleteItemOnBoth<T>(T data)
        {
        }

        public override void TransferDeleteItemOnSource<T>(T data)
        {
        }
        
        public override void TransferDeleteItemOnTarget<T>(T data)
        {
        }

        public override void TransferNewItemOnBoth<T>(T data)
        {
        }

        public override void TransferNewItemOnSource<T>(T data)
        {
        }

        public override void TransferNewItemOnTarget<T>(T data)
        {
        }

        public override void TransferUpdateItemOnBoth<T>(T data)
        {
        }

        public override void TransferUpdateItemOnSource<T>(T data)
        {
        }

        public override void TransferUpdateItemOnTarget<T>(T data)
        {
        }
    }

    /// <summary>
    /// Handles only the three new-item statuses; updated, deleted and newer items reach the base
    /// methods, which throw.
    /// </summary>
    public class OneWayFastSyncTransferStrategy : SyncTransferStrategy
    {
        public OneWayFastSyncTransferStrategy(ISyncTransferProvider sourceProvider, ISyncTransferProvider targetProvider)
            : base(sourceProvider, targetProvider) { }
        public override void TransferNewItemOnSource<T>(T data) 
        {
            this.SourceTransferProvider.TransferNew(data);
        }

        /// <summary>
        /// Deletes the item through the target provider before adding it through the source
        /// provider; if the delete throws, the add does not run.
        /// </summary>
        public override void TransferNewItemOnTarget<T>(T data) 
        {
            this.TargetTransferProvider.TransferDelete(data);
            this.SourceTransferProvider.TransferNew(data);
        }

        /// <summary>
        /// An item new on both sides goes to the target provider only.
        /// </summary>
        public override void TransferNewItemOnBoth<T>(T data) 
        {
            this.TargetTransferProvider.TransferNew(data);        
        }
    }

    /// <summary>
    /// Makes the same calls as OneWayFastSyncTransferStrategy for the same three statuses, and the
    /// other statuses throw.
    /// </summary>
    public class OneWaySlowSyncTransferStrategy : SyncTransferStrategy
    {
        public OneWaySlowSyncTransferStrategy(ISyncTransferProvider sourceProvider, ISyncTransferProvider targetProvider)
            : base(sourceProvider, targetProvider) { }
        
        public override void TransferNewItemOnSource<T>(T data) 
        {
            this.SourceTransferProvider.TransferNew(data);
        }

        public override void TransferNewItemOnTarget<T>(T data) 
        {
            this.TargetTransferProvider.TransferDelete(data);
            this.SourceTransferProvider.TransferNew(data);
        }

        public override void TransferNewItemOnBoth<T>(T data) 
        {
            this.TargetTransferProvider.TransferNew(data);        
        }
    }

    /// <summary>
    /// Unlike the one-way strategies, an item new on the target is only added through the source
    /// provider, with no delete on the target.
    /// </summary>
    public class TwoWayFastSyncTransferStrategy : SyncTransferStrategy
    {
        public TwoWayFastSyncTransferStrategy(ISyncTransferProvider sourceProvider, ISyncTransferProvider targetProvider)
            : base(sourceProvider, targetProvider) { }
        
        public override void TransferNewItemOnSource<T>(T data) 
        {
            this.SourceTransferProvider.TransferNew(data);
        }

        public override void TransferNewItemOnTarget<T>(T data) 
        {
            this.SourceTransferProvider.TransferNew(data);
        }

        public override void TransferNewItemOnBoth<T>(T data) 
        {
            this.TargetTransferProvider.TransferNew(data);        
        }
    }

    /// <summary>
    /// Makes the same calls as TwoWayFastSyncTransferStrategy, and its updated, deleted and newer
    /// statuses also throw.
    /// </summary>
    public class TwoWaySlowSyncTransferStrategy : SyncTransferStrategy
    {
        public TwoWaySlowSyncTransferStrategy(ISyncTransferProvider sourceProvider, ISyncTransferProvider targetProvider)
            : base(sourceProvider, targetProvider) { }
        
        public override void TransferNewItemOnSource<T>(T data) 
        {
            this.SourceTransferProvider.TransferNew(data);
        }

        public override void TransferNewItemOnTarget<T>(T data) 
        {
            this.SourceTransferProvider.TransferNew(data);
        }

        public override void TransferNewItemOnBoth<T>(T data) 
        {
            this.TargetTransferProvider.TransferNew(data);        
        }
    }

    public class SyncTransferStrategyFactory
    {
        /// <summary>
        /// Chooses by syncMode alone: dataType is accepted but never read, and any mode without a
        /// case gets the null strategy.
        /// </summary>
        public virtual SyncTransferStrategy CreateInstance(SyncDataType dataType, SyncMode syncMode, ISyncTransferProvider sourceProvider, ISyncTransferProvider targetProvider)
        {
            switch (syncMode)
            {
                case SyncMode.OneWayFast:
                    return new OneWayFastSyncTransferStrategy(sourceProvider, targetProvider);

                case SyncMode.OneWaySlow:
                    return new OneWaySlowSyncTransferStrategy(sourceProvider, targetProvider);

                case SyncMode.TowWayFast:
                    return new TwoWayFastSyncTransferStrategy(sourceProvider, targetProvider);

                case SyncMode.TwoWaySlow:
                    return new TwoWaySlowSyncTransferStrategy(sourceProvider, targetProvider);

                default:
                    return new NullSyncTransferStrategy(sourceProvider, targetProvider);
            }
        }
    }
}
