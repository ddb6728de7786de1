/*
 * Computes the differences between two sequences for sync. Diff pairs the items that an equality
 * comparer treats as the same and tags each pair as updated on one side, using either a selector
 * or an ordering comparer; items left unmatched are tagged as new on their own side. Except
 * returns the source items left after each equal target item cancels at most one of them. Both
 * methods copy their inputs with ToList and remove matched items from those copies as they go, so
 * each item is matched at most once and the caller's sequences are left as they were.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyncLibrary.Framework;

namespace SyncLibrary
{
    public static class CollectionExtension
    {
        /// <summary>
        /// Both comparers are required even when selector makes no use of comparer. The selector
        /// decides what a matched pair yields. With 0, comparer is asked: a positive Compare
        /// reports UpdatedOnSource with the source item, a negative one reports UpdatedOnTarget
        /// with the target item, and zero reports nothing. With -1 the pair is always
        /// UpdatedOnSource, with 1 always UpdatedOnTarget, and any other value reports nothing. The
        /// output lists matched pairs in source order first, then leftover source items as
        /// NewOnSource, then leftover target items as NewOnTarget.
        /// </summary>
        public static IEnumerable<SyncCompareResultData<T>> Diff<T>(this IEnumerable<T> source, IEnumerable<T> target, IEqualityComparer<T> equalComparer, IComparer<T> comparer, int selector) where T : class
        {
            if (equalComparer == null)
            {
                throw new ArgumentNullException("equalComparer");
            }

            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }

            // The loops below shrink these copies with RemoveAt, which leaves the caller's
            // collections untouched.
            IList<T> sourceList = source.ToList();
            IList<T> targetList = target.ToList();

            if (sourceList == null && targetList == null)
            {
                return null;
            }

            // With no source items, everything in the target is new there; two empty inputs give
            // an empty sequence. The Select is lazy, so fresh SyncCompareResultData objects are
            // built on every enumeration of the returned sequence.
            if (sourceList == null || sourceList.Count == 0)
            {
                return targetList.Select(item => new SyncCompareResultData<T>
                {
                    Data = item,
                    ItemStatus = SyncItemStatus.NewOnTarget
                });
            }

            // In the mirror case, a nonempty source against an empty target reports every source
            // item as NewOnSource.
            if (targetList == null || targetList.Count == 0)
            {
                return sourceList.Select(item => new SyncCompareResultData<T>
                {
                    Data = item,
                    ItemStatus = SyncItemStatus.NewOnSource
                });
            }

            List<SyncCompareResultData<T>> result = new List<SyncCompareResultData<T>>();
            // sourceIndex advances only when the current source item found no match, because after
            // a match RemoveAt shifts the next item into the same slot.
            int sourceIndex = 0;
            while (sourceList.Count > 0)
            {
                if (sourceIndex >= sourceList.Count)
                {
                    break;
                }
                // Each source item scans the remaining target list from the start, so the first
                // equal target item wins and duplicates pair off one to one.
                int targetIndex = 0;
                bool isSame = false;
                while (targetList.Count > 0)
                {
                    if (sourceIndex >= sourceList.Count || targetIndex >= targetList.Count)
                    {
                        break;
                    }
                    if (equalComparer.Equals(sourceList[sourceIndex], targetList[targetIndex]))
                    {
                        if (selector == 0)
                        {
                            int compareResult = comparer.Compare(sourceList[sourceIndex], targetList[targetIndex]);
                            if (compareResult != 0)
                            {
                                if (compareResult > 0)
                                {
                                    result.Add(new SyncCompareResultData<T>
                                    {
                                        Data = sourceList[sourceIndex],
                                        ItemStatus = SyncItemStatus.UpdatedOnSource
                                    });
                                }
                                else
                                {
                                    result.Add(new SyncCompareResultData<T>
                                    {
                                        Data = targetList[targetIndex],
                                        ItemStatus = SyncItemStatus.UpdatedOnTarget
                                    });
                                }
                            }
                        }
                        else if (selector == -1)
                        {
                            result.Add(new SyncCompareResultData<T>
                            {
                                Data = sourceList[sourceIndex],
                                ItemStatus = SyncItemStatus.UpdatedOnSource
                            });

                        }
                        else if (selector == 1)
                        {
                            result.Add(new SyncCompareResultData<T>
                            {
                                Data = targetList[targetIndex],
                                ItemStatus = SyncItemStatus.UpdatedOnTarget
                            });
                        }
                        isSame = true;
                        // Removing both matched items keeps them out of later scans and out of the
                        // leftover loops. The break restarts the target scan for the source item
                        // that has moved into sourceIndex.
                        sourceList.RemoveAt(sourceIndex);
                        targetList.RemoveAt(targetIndex);
                        break;
                    }
                    if (!isSame)
                    {
                        targetIndex++;
                    }
                    // The scan has reached the end of the target list without finding a match for
                    // this source item.
                    if (targetIndex == targetList.Count)
                    {
                        break;
                    }
                }
                if (!isSame)
                {
                    sourceIndex++;
                }
                // When sourceIndex equals Count, the check at the top of the loop ends the next
                // pass.
                if (sourceList.Count == 0 || sourceIndex > sourceList.Count)
                {
                    break;
                }
            }

            // Worked example with selector 0: source [A1, B, C], target [A0, D], where A1 equals
            // A0 and Compare(A1, A0) > 0. A1 pairs with A0 and yields UpdatedOnSource A1, which
            // leaves source [B, C] and target [D]. B and C find no match, so the result is
            // UpdatedOnSource A1, NewOnSource B, NewOnSource C, NewOnTarget D.
            foreach (var item in sourceList)
            {
                result.Add(new SyncCompareResultData<T>
                {
                    Data = item,
                    ItemStatus = SyncItemStatus.NewOnSource
                });
            }

            foreach (var item in targetList)
            {
                result.Add(new SyncCompareResultData<T>
                {
                    Data = item,
                    ItemStatus = SyncItemStatus.NewOnTarget
                });
            }

            return result;
        }

        /// <summary>
        /// This is not a set difference: each equal target item cancels only one source item, so
        /// duplicates can survive. For example, source [1, 2, 2, 3] with target [2, 4] gives [1, 2,
        /// 3]. A null target returns the source sequence itself, a null source returns null, and
        /// otherwise the result is a new list in source order.
        /// </summary>
        public static IEnumerable<T> Except<T>(this IEnumerable<T> source, IEnumerable<T> target, IEqualityComparer<T> equalComparer)
        {
            if (equalComparer == null)
            {
                throw new ArgumentNullException("equalComparer");
            }

            List<T> result = new List<T>();
            if (target == null)
            {
                return source;
            }

            if (source == null)
            {
                return null;
            }

            bool isExists = true;

            IList<T> sourceList = source.ToList();
            IList<T> targetList = target.ToList();

            int sourceIndex = 0;
            int targetIndex = 0;
            // The loop ends once sourceIndex passes the last remaining source item or every source
            // item has been removed.
            while (sourceList.Count > 0 && isExists != false)
            {
                isExists = false;
                targetIndex = 0;
                // An empty target list skips this scan and leaves isExists false, so sourceIndex
                // simply advances.
                while (targetList.Count > 0)
                {
                    if (equalComparer.Equals(sourceList[sourceIndex], targetList[targetIndex]))
                    {
                        // Dropping the matched target item stops it from cancelling a second equal
                        // source item. sourceIndex stays where it is because the next source item
                        // shifts into that slot.
                        sourceList.RemoveAt(sourceIndex);
                        targetList.RemoveAt(targetIndex);
                        isExists = true;
                        break;
                    }

                    targetIndex++;
                    if (targetIndex == targetList.Count)
                    {
                        isExists = false;
                        break;
                    }
                }
                // With no match, this source item is kept and the loop moves on; resetting
                // isExists lets the outer loop run again.
                if (!isExists)
                {
                    sourceIndex++;
                    isExists = true;
                }
                if (sourceIndex >= sourceList.Count)
                {
                    break;
                }
            }

            foreach (var item in sourceList)
            {
                result.Add(item);
            }
            return result;
        }
    }
}
