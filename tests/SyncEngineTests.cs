/*
 * Drives SyncEngine.Execute end to end through TestExecutorFactory. Provider calls go into the
 * factory's shared log, and the three progress events go into the fields below. Each test fills
 * the source and target lists, adjusts the engine data or services, and runs Execute. It then
 * checks counts, statuses, log order, errors and completions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyncLibrary.Framework;
using Xunit;

namespace SyncLibrary.Tests
{
    // Each test replaces SyncEngineHelper's process-wide ServiceProvider: xunit runs the tests of one class one at a time.
    public class SyncEngineTests
    {
        private readonly SyncEngine engine = new SyncEngine();
        private readonly SyncEngineData data = new SyncEngineData();
        private readonly TestServiceLocator services = new TestServiceLocator();
        private readonly TestExecutorFactory factory = new TestExecutorFactory();
        private readonly List<SyncItemStatus> working = new List<SyncItemStatus>();
        private readonly List<SyncItemOperationResult> completed = new List<SyncItemOperationResult>();
        /// <summary>
        /// Stays at minus one until the total event fires, so a missing event shows up as a failed
        /// check.
        /// </summary>
        private int total = -1;

        public SyncEngineTests()
        {
            // The factory is registered as a client service, so the engine's lookup finds it
            // before the default.
            this.services.Services[typeof(SyncExecutorFactory)] = this.factory;
            SyncEngineHelper.Instance.ServiceProvider = this.services;
            // as an earlier canceled run leaves it: Execute must clear it
            SyncEngineHelper.Instance.IsCanceled = true;
            this.data.SyncMode = SyncMode.OneWayFast;
            this.data.SyncItemsTotalCountChanged += (sender, e) => this.total = e.TotalCount;
            this.data.SyncItemWorking += (sender, e) => this.working.Add(e.ItemStatus);
            this.data.SyncItemRunCompleted += (sender, e) => this.completed.Add(e.Result);
            this.engine.SyncEngineDataList.Add(this.data);
        }

        private void AddItems(IList<TestItem> items, params int[] ids)
        {
            foreach (int id in ids)
            {
                items.Add(new TestItem(id, 1));
            }
        }

        [Fact]
        public void ExecuteSyncsEachItemThroughTheStrategyOfTheMode()
        {
            // Source 2v2, 1v1, 3v1 against target 2v1, 4v1, 3v1: 2 is UpdatedOnSource, 3 is equal
            // and dropped, 1 is new on source and 4 is new on target, giving a total of 3.
            this.factory.Source.Add(new TestItem(2, 2));
            this.AddItems(this.factory.Source, 1, 3);
            this.AddItems(this.factory.Target, 2, 4, 3);

            this.engine.Execute();

            Assert.Equal(3, this.total);
            Assert.Equal(new[] { SyncItemStatus.UpdatedOnSource, SyncItemStatus.NewOnSource, SyncItemStatus.NewOnTarget }, this.working);
            // Data providers init before transfer providers and clean up in the same order. Update
            // 2 leaves no log line and accounts for the single error, while the later items still
            // transfer.
            Assert.Equal(
                new[] { "source data init", "target data init", "source init", "target init", "source new 1v1", "target delete 4v1", "source new 4v1", "source data cleanup", "target data cleanup", "source cleanup", "target cleanup" },
                this.factory.Log);
            Assert.Single(this.data.Errors);
        }

        [Fact]
        public void CancelReportsTheRemainingItemsCanceled()
        {
            this.AddItems(this.factory.Source, 1, 2, 3);
            // Cancel fires from the first working event. That item still transfers; the other two
            // are never worked and complete as Canceled.
            this.data.SyncItemWorking += (sender, e) => this.engine.Cancel();

            this.engine.Execute();

            Assert.Single(this.working);
            Assert.Contains("source new 1v1", this.factory.Log);
            Assert.DoesNotContain("source new 2v1", this.factory.Log);
            Assert.Equal(new[] { SyncItemOperationResult.Canceled, SyncItemOperationResult.Canceled }, this.completed);
        }

        [Fact]
        public void AskForMeStoresTheAnswerOfTheCallback()
        {
            // A newer source copy of a matched item; with AskForMe, the callback's answer replaces
            // the reminder.
            this.factory.Source.Add(new TestItem(1, 2));
            this.AddItems(this.factory.Target, 1);
            this.data.SyncReminder = SyncReminder.AskForMe;
            this.data.ReminderCallback = () => SyncReminder.OverwriteTarget;

            this.engine.Execute();

            Assert.Equal(SyncReminder.OverwriteTarget, this.data.SyncReminder);
        }

        [Fact]
        public void WorkingHandlerSkipsAnItemBySettingIsCancel()
        {
            this.AddItems(this.factory.Source, 1);
            // Setting IsCancel skips the transfer, but the item still completes as Succeeded.
            this.data.SyncItemWorking += (sender, e) => e.IsCancel = true;

            this.engine.Execute();

            Assert.DoesNotContain("source new 1v1", this.factory.Log);
            Assert.Equal(new[] { SyncItemOperationResult.Succeeded }, this.completed);
        }

        [Fact]
        public void CollectionStrategyIsHandedEachStatusGroupAtOnce()
        {
            // Item 3 is equal and dropped, leaving ids 1 and 2 new on source and 4 new on target.
            this.AddItems(this.factory.Source, 1, 2, 3);
            this.AddItems(this.factory.Target, 3, 4);
            var strategy = new GroupStrategy();
            this.services.Services[typeof(SyncTransferStrategyFactory)] = new GroupStrategyFactory(strategy);

            this.engine.Execute();

            Assert.Equal(new[] { "NewOnSource 2", "NewOnTarget 1" }, strategy.Groups);
            // With a collection strategy, no per-item working event is raised.
            Assert.Empty(this.working);
        }

        [Fact]
        public void WithoutAClientFactoryTheNullExecutorReportsNoItems()
        {
            // With no client services, lookups fall back to the defaults and the NullSyncExecutor
            // runs.
            this.services.Services.Clear();

            this.engine.Execute();

            Assert.Equal(0, this.total);
        }

        [Fact]
        public void AnExecutorWithoutComparerFailsTheExecute()
        {
            this.factory.Comparer = null;

            // The test executor copies the null comparer, and the resulting exception escapes
            // Execute.
            Assert.Throws<NotImplementedException>(() => this.engine.Execute());
        }

        private class GroupStrategy : NullSyncTransferStrategy
        {
            public GroupStrategy()
                : base(null, null)
            {
                // IsCollection makes the engine pass each status group as one enumerable of
                // SyncCompareResultData<TestItem>, hence the casts below. The null providers given
                // to the base are never called by these overrides.
                this.IsCollection = true;
                this.Groups = new List<string>();
            }

            public List<string> Groups { get; private set; }

            public override void TransferNewItemOnSource<T>(T data)
            {
                this.Groups.Add("NewOnSource " + ((IEnumerable<SyncCompareResultData<TestItem>>)data).Count());
            }

            public override void TransferNewItemOnTarget<T>(T data)
            {
                this.Groups.Add("NewOnTarget " + ((IEnumerable<SyncCompareResultData<TestItem>>)data).Count());
            }

            /// <summary>
            /// Left empty, so these groups record nothing.
            /// </summary>
            public override void TransferNewerOnSource<T>(T data)
            {
            }

            public override void TransferNewerOnTarget<T>(T data)
            {
            }
        }

        private class GroupStrategyFactory : SyncTransferStrategyFactory
        {
            private readonly SyncTransferStrategy strategy;

            public GroupStrategyFactory(SyncTransferStrategy strategy)
            {
                this.strategy = strategy;
            }

            public override SyncTransferStrategy CreateInstance(SyncDataType dataType, SyncMode syncMode, ISyncTransferProvider sourceProvider, ISyncTransferProvider targetProvider)
            {
                // Returns the same instance whatever the arguments, so the test can read its
                // Groups after Execute.
                return this.strategy;
            }
        }
    }
}
