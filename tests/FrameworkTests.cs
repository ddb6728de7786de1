/*
 * Checks the framework's small parts in isolation: PropertyComparer, ServiceLocator's lookup order
 * and default factories, the mapping from mode to transfer strategy, and which provider calls each
 * strategy makes for new items.
 */
using System;
using System.Collections.Generic;
using SyncLibrary.Framework;
using Xunit;

namespace SyncLibrary.Tests
{
    public class FrameworkTests
    {
        [Fact]
        public void PropertyComparerComparesByTheNamedProperty()
        {
            var byId = new PropertyComparer<TestItem>("Id");
            // Same Id with a different version counts as equal, since only the named property is
            // compared.
            Assert.True(byId.Equals(new TestItem(1, 1), new TestItem(1, 2)));
            Assert.False(byId.Equals(new TestItem(1, 1), new TestItem(2, 1)));

            var byName = new PropertyComparer<TestItem>("Name");
            // Both Names are null here, so they compare equal; null against "a" does not.
            Assert.True(byName.Equals(new TestItem(1, 1), new TestItem(2, 1)));
            Assert.False(byName.Equals(new TestItem(1, 1), new TestItem(1, 1) { Name = "a" }));
        }

        [Fact]
        public void PropertyComparerThrowsForAnUnknownProperty()
        {
            // The property name is checked when the comparer is built, not when it is first used.
            Assert.Throws<ArgumentException>(() => new PropertyComparer<TestItem>("Missing"));
        }

        [Fact]
        public void ServiceLocatorPrefersTheClientService()
        {
            var locator = new TestServiceLocator();
            var factory = new SyncExecutorFactory();
            locator.Services[typeof(SyncExecutorFactory)] = factory;
            // A service the client supplies wins over the built-in default.
            Assert.Same(factory, locator.GetService(typeof(SyncExecutorFactory)));
        }

        [Fact]
        public void ServiceLocatorCreatesTheDefaultFactories()
        {
            var locator = new ServiceLocator();
            foreach (Type type in new[] { typeof(SyncExecutorFactory), typeof(SyncDataProviderFactory), typeof(SyncTransferProviderFactory), typeof(SyncCompareStrategyFactory), typeof(SyncTransferStrategyFactory) })
            {
                Assert.IsType(type, locator.GetService(type));
            }

            // A type with no default factory throws rather than returning null.
            Assert.Throws<NotImplementedException>(() => locator.GetService(typeof(string)));
        }

        [Fact]
        public void TransferStrategyFactoryPicksTheStrategyOfTheMode()
        {
            var factory = new SyncTransferStrategyFactory();
            // Null providers are accepted when a strategy is created.
            Assert.IsType<OneWayFastSyncTransferStrategy>(factory.CreateInstance(SyncDataType.Generic, SyncMode.OneWayFast, null, null));
            Assert.IsType<OneWaySlowSyncTransferStrategy>(factory.CreateInstance(SyncDataType.Generic, SyncMode.OneWaySlow, null, null));
            Assert.IsType<TwoWayFastSyncTransferStrategy>(factory.CreateInstance(SyncDataType.Generic, SyncMode.TowWayFast, null, null));
            Assert.IsType<TwoWaySlowSyncTransferStrategy>(factory.CreateInstance(SyncDataType.Generic, SyncMode.TwoWaySlow, null, null));
            // Refresh has no transfer strategy of its own and gets the null strategy.
            Assert.IsType<NullSyncTransferStrategy>(factory.CreateInstance(SyncDataType.Generic, SyncMode.Refresh, null, null));
        }

        [Fact]
        public void OneWayFastStrategyHandsItemsToTheProviders()
        {
            var log = new List<string>();
            var strategy = new OneWayFastSyncTransferStrategy(new RecordingTransferProvider("source", log), new RecordingTransferProvider("target", log));
            strategy.TransferNewItemOnSource(new TestItem(1, 1));
            strategy.TransferNewItemOnTarget(new TestItem(2, 1));
            strategy.TransferNewItemOnBoth(new TestItem(3, 1));
            // In one-way fast mode, new on source calls the source provider's TransferNew. New on
            // target deletes the item on target, then adds it on source. New on both adds it on
            // target. The log records these calls in that order.
            Assert.Equal(new[] { "source new 1v1", "target delete 2v1", "source new 2v1", "target new 3v1" }, log);
            // Update on source throws NotImplementedException in this mode.
            Assert.Throws<NotImplementedException>(() => strategy.TransferUpdateItemOnSource(new TestItem(4, 1)));
        }

        [Fact]
        public void TwoWayStrategiesKeepAnItemNewOnTarget()
        {
            foreach (SyncMode mode in new[] { SyncMode.TowWayFast, SyncMode.TwoWaySlow })
            {
                var log = new List<string>();
                SyncTransferStrategy strategy = new SyncTransferStrategyFactory().CreateInstance(SyncDataType.Generic, mode, new RecordingTransferProvider("source", log), new RecordingTransferProvider("target", log));
                strategy.TransferNewItemOnTarget(new TestItem(2, 1));
                // Unlike one-way fast, both two-way modes only add the item on source, with no
                // delete on target.
                Assert.Equal(new[] { "source new 2v1" }, log);
            }
        }
    }
}
