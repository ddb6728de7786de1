/*
 * Checks the Diff and Except extensions on two fixed arrays, matched by Id and ranked by version.
 * Diff yields matched items in source order, then items only in source, then items only in target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyncLibrary.Framework;
using Xunit;

namespace SyncLibrary.Tests
{
    public class CollectionExtensionTests
    {
        private readonly PropertyComparer<TestItem> byId = new PropertyComparer<TestItem>("Id");
        /// <summary>
        /// Ids 1 and 2 differ in version, with opposite sides newer. Id 3 is equal on both sides, 5
        /// is only in source and 4 only in target.
        /// </summary>
        private readonly TestItem[] source = { new TestItem(1, 2), new TestItem(2, 1), new TestItem(3, 1), new TestItem(5, 1) };
        private readonly TestItem[] target = { new TestItem(2, 2), new TestItem(1, 1), new TestItem(3, 1), new TestItem(4, 1) };

        private string Diff(IEnumerable<TestItem> sourceItems, IEnumerable<TestItem> targetItems, int selector)
        {
            var result = sourceItems.Diff(targetItems, this.byId, Comparer<TestItem>.Default, selector);
            // Renders each result as data:status, so a whole diff can be checked as one string.
            return string.Join(",", result.Select(item => item.Data + ":" + item.ItemStatus));
        }

        [Fact]
        public void DiffWithSelectorZeroKeepsTheNewerSideAndDropsEqualItems()
        {
            // Selector 0: 1v2 beats 1v1 and is UpdatedOnSource, 2v2 beats 2v1 and is
            // UpdatedOnTarget, and the equal pair 3 is dropped.
            Assert.Equal("1v2:UpdatedOnSource,2v2:UpdatedOnTarget,5v1:NewOnSource,4v1:NewOnTarget", this.Diff(this.source, this.target, 0));
        }

        [Fact]
        public void DiffWithSelectorMinusOneOrOneTakesThatSideForEveryMatch()
        {
            // Minus one takes the source copy and status for every match, even the equal 3 and the
            // older 2v1; one does the same for the target side.
            Assert.Equal("1v2:UpdatedOnSource,2v1:UpdatedOnSource,3v1:UpdatedOnSource,5v1:NewOnSource,4v1:NewOnTarget", this.Diff(this.source, this.target, -1));
            Assert.Equal("1v1:UpdatedOnTarget,2v2:UpdatedOnTarget,3v1:UpdatedOnTarget,5v1:NewOnSource,4v1:NewOnTarget", this.Diff(this.source, this.target, 1));
        }

        [Fact]
        public void DiffWithOneSideEmptyReportsTheOtherSideAsNew()
        {
            Assert.Equal("1v2:NewOnSource,2v1:NewOnSource,3v1:NewOnSource,5v1:NewOnSource", this.Diff(this.source, new TestItem[0], 0));
            Assert.Equal("2v2:NewOnTarget,1v1:NewOnTarget,3v1:NewOnTarget,4v1:NewOnTarget", this.Diff(new TestItem[0], this.target, 0));
        }

        [Fact]
        public void DiffThrowsWithoutComparers()
        {
            Assert.Throws<ArgumentNullException>(() => this.source.Diff(this.target, null, Comparer<TestItem>.Default, 0));
            Assert.Throws<ArgumentNullException>(() => this.source.Diff(this.target, this.byId, null, 0));
        }

        [Fact]
        public void ExceptKeepsSourceItemsMissingFromTarget()
        {
            Assert.Equal(new[] { 5 }, CollectionExtension.Except(this.source, this.target, this.byId).Select(item => item.Id));
            // A null target returns the source instance itself, not a copy.
            Assert.Same(this.source, CollectionExtension.Except(this.source, null, this.byId));
            Assert.Throws<ArgumentNullException>(() => CollectionExtension.Except(this.source, this.target, null));
        }
    }
}
