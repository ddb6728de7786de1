/*
 * Produces the compare result. The default strategy diffs source against target, matching items by
 * the given comparer and ranking matches with T's default comparer; with selector 0 it drops equal
 * pairs. The factory returns this strategy whatever the type and mode.
 */
using System.Collections.Generic;

namespace SyncLibrary.Framework
{
    public class DefaultSyncCompareStrategy : ISyncCompareStrategy
    {
        public IEnumerable<SyncCompareResultData<T>> Compare<T>(ISyncDataProvider sourceProvider, ISyncDataProvider targetProvider, IEqualityComparer<T> comparer) where T : class
        {
            return sourceProvider.GetData<T>().Diff(targetProvider.GetData<T>(), comparer, Comparer<T>.Default, 0);
        }
    }

    public class SyncCompareStrategyFactory
    {
        public virtual ISyncCompareStrategy CreateInstance(SyncDataType dataType, SyncMode syncMode)
        {
            return new DefaultSyncCompareStrategy();
        }
    }
}
