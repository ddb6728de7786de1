/*
 * Test doubles for the engine tests. TestExecutorFactory owns the source and target lists and one
 * shared log. Each executor it creates attaches memory data providers over those lists and
 * recording transfer providers, and all of them write to that log. A test therefore sees one
 * ordered trace of init, transfer and cleanup calls. TestServiceLocator lets a test register
 * services by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyncLibrary.Framework;

namespace SyncLibrary.Tests
{
    public class TestItem : IComparable<TestItem>
    {
        public TestItem(int id, int version)
        {
            this.Id = id;
            this.Version = version;
        }

        public int Id { get; set; }
        public int Version { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Ranks by Version only, leaving Id to the equality comparer, so
        /// Comparer&lt;TestItem&gt;.Default decides which side of a matched pair is newer.
        /// </summary>
        public int CompareTo(TestItem other)
        {
            return this.Version.CompareTo(other.Version);
        }

        public override string ToString()
        {
            // Gives the "1v2" form used in log lines and diff strings.
            return this.Id + "v" + this.Version;
        }
    }

    public class TestServiceLocator : ServiceLocator
    {
        public TestServiceLocator()
        {
            this.Services = new Dictionary<Type, object>();
        }

        public IDictionary<Type, object> Services { get; private set; }

        public override object GetClientService(Type serviceType)
        {
            object service;
            // A missing type leaves service null, which sends the lookup on to ServiceLocator's
            // defaults.
            this.Services.TryGetValue(serviceType, out service);
            return service;
        }
    }

    public class RecordingTransferProvider : DefaultSyncTransferProvider
    {
        private readonly string name;
        private readonly IList<string> log;

        public RecordingTransferProvider(string name, IList<string> log)
        {
            this.name = name;
            this.log = log;
        }

        public override void TransferNew<T>(T data)
        {
            // Each log entry is the provider name, the verb, then the item's ToString, for example
            // "target delete 4v1".
            this.log.Add(this.name + " new " + data);
        }

        public override void TransferUpdate<T>(T data)
        {
            this.log.Add(this.name + " update " + data);
        }

        public override void TransferDelete<T>(T data)
        {
            this.log.Add(this.name + " delete " + data);
        }

        public override void PerformInit(SyncEngineData engineData)
        {
            this.log.Add(this.name + " init");
        }

        public override void PerformCleanup()
        {
            this.log.Add(this.name + " cleanup");
        }
    }

    public class MemoryDataProvider : ISyncDataProvider
    {
        private readonly string name;
        private readonly IList<TestItem> items;
        private readonly IList<string> log;

        public MemoryDataProvider(string name, IList<TestItem> items, IList<string> log)
        {
            this.name = name;
            this.items = items;
            this.log = log;
        }

        public void PerformInit(SyncEngineData engineData)
        {
            this.log.Add(this.name + " init");
        }

        public IEnumerable<T> GetData<T>()
        {
            // Cast is lazy, so the live list is read when the compare enumerates it, and items
            // added after the provider is built are seen.
            return this.items.Cast<T>();
        }

        public void PerformCleanup()
        {
            this.log.Add(this.name + " cleanup");
        }
    }

    public class TestExecutorFactory : SyncExecutorFactory
    {
        public TestExecutorFactory()
        {
            this.Source = new List<TestItem>();
            this.Target = new List<TestItem>();
            this.Log = new List<string>();
            // Matches by Id by default; a test may set Comparer, even to null, before Execute.
            this.Comparer = new PropertyComparer<TestItem>("Id");
        }

        public IList<TestItem> Source { get; private set; }
        public IList<TestItem> Target { get; private set; }
        public IList<string> Log { get; private set; }
        public IEqualityComparer<TestItem> Comparer { get; set; }

        public override SyncExecutor CreateInstance(SyncEngineData engineData)
        {
            return new TestExecutor(engineData, this);
        }
    }

    public class TestExecutor : SyncExecutor<TestItem>
    {
        private readonly TestExecutorFactory factory;

        public TestExecutor(SyncEngineData engineData, TestExecutorFactory factory)
            : base(engineData)
        {
            this.factory = factory;
            // Copied once, when the engine creates the executor during Execute, so a later change
            // to the factory's Comparer isn't seen.
            this.Comparer = factory.Comparer;
        }

        public override void CreateOrAttachProviders()
        {
            // The names "source data" and "target data" keep the data provider lines apart from
            // the transfer providers' "source" and "target" lines in the one shared log.
            this.EngineData.SourceDataProvider = new MemoryDataProvider("source data", this.factory.Source, this.factory.Log);
            this.EngineData.TargetDataProvider = new MemoryDataProvider("target data", this.factory.Target, this.factory.Log);
            this.EngineData.SourceTransferProvider = new RecordingTransferProvider("source", this.factory.Log);
            this.EngineData.TargetTransferProvider = new RecordingTransferProvider("target", this.factory.Log);
        }
    }
}
