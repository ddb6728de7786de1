using System;
using System.Collections.Generic;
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

        public int CompareTo(TestItem other)
        {
            return this.Version.CompareTo(other.Version);
        }

        public override string ToString()
        {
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
}
