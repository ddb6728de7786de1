/*
 * Pairs a compared item with the status that decides how it is transferred.
 */
namespace SyncLibrary.Framework
{
    public class SyncCompareResultData<T>
    {
        public T Data { get; set; }
        public SyncItemStatus ItemStatus { get; set; }
    }
}
