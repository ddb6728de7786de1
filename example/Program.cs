/*
 * Runs one in-memory contact sync end to end and prints what happens. Main installs
 * ContactServiceLocator, so when the engine asks for a SyncExecutorFactory it gets
 * ContactSyncExecutorFactory. The executor from that factory fills the SyncEngineData with two
 * in-memory lists and two console transfer providers. The engine then compares the lists, matching
 * contacts by Id and ranking a matched pair by Version, and hands each difference to the transfer
 * strategy of the chosen mode. The event handlers print the total, each item being worked and each
 * completion, and the collected Errors are printed last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyncLibrary;
using SyncLibrary.Framework;

namespace SyncLibrary.Example
{
    // The caller's part of a sync: an item type, its providers, its executor, and the services that serve them.
    public class Contact : IComparable<Contact>
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Version { get; set; }

        /// <summary>
        /// Ranks contacts by Version alone. The default comparer passed to the diff uses this to
        /// decide which side of a matched pair is newer, while matching itself goes by Id. A null
        /// other throws NullReferenceException.
        /// </summary>
        public int CompareTo(Contact other)
        {
            return this.Version.CompareTo(other.Version);
        }

        public override string ToString()
        {
            return this.Id + " " + this.Name + " v" + this.Version;
        }
    }

    public class MemoryDataProvider : ISyncDataProvider
    {
        private readonly IList<Contact> contacts;

        public MemoryDataProvider(IList<Contact> contacts)
        {
            this.contacts = contacts;
        }

        public void PerformInit(SyncEngineData engineData)
        {
        }

        public IEnumerable<T> GetData<T>()
        {
            // Cast is lazy, so the list is read only when the compare enumerates it. Asking for a
            // T that Contact is not throws InvalidCastException at that point.
            return this.contacts.Cast<T>();
        }

        public void PerformCleanup()
        {
        }
    }

    public class ConsoleTransferProvider : DefaultSyncTransferProvider
    {
        private readonly string name;

        public ConsoleTransferProvider(string name)
        {
            this.name = name;
        }

        public override void TransferNew<T>(T data)
        {
            Console.WriteLine("{0}: new {1}", this.name, data);
        }

        public override void TransferUpdate<T>(T data)
        {
            Console.WriteLine("{0}: update {1}", this.name, data);
        }

        public override void TransferDelete<T>(T data)
        {
            Console.WriteLine("{0}: delete {1}", this.name, data);
        }
    }

    public class ContactSyncExecutor : SyncExecutor<Contact>
    {
        public ContactSyncExecutor(SyncEngineData engineData)
            : base(engineData)
        {
            // Items are matched by their Id property. PropertyComparer throws ArgumentException at
            // construction for a property name the type lacks, as the framework tests show.
            this.Comparer = new PropertyComparer<Contact>("Id");
        }

        public override void CreateOrAttachProviders()
        {
            // With selector 0 the diff drops Ann (v1 on both sides), reports Bob as
            // UpdatedOnSource (v2 against v1), Cid as NewOnSource and Dan as NewOnTarget, so the
            // printed total is 3.
            this.EngineData.SourceDataProvider = new MemoryDataProvider(new List<Contact>
            {
                new Contact { Id = 1, Name = "Ann", Version = 1 },
                new Contact { Id = 2, Name = "Bob", Version = 2 },
                new Contact { Id = 3, Name = "Cid", Version = 1 }
            });
            this.EngineData.TargetDataProvider = new MemoryDataProvider(new List<Contact>
            {
                new Contact { Id = 1, Name = "Ann", Version = 1 },
                new Contact { Id = 2, Name = "Bob", Version = 1 },
                new Contact { Id = 4, Name = "Dan", Version = 1 }
            });
            this.EngineData.SourceTransferProvider = new ConsoleTransferProvider("source");
            this.EngineData.TargetTransferProvider = new ConsoleTransferProvider("target");
        }
    }

    public class ContactSyncExecutorFactory : SyncExecutorFactory
    {
        public override SyncExecutor CreateInstance(SyncEngineData engineData)
        {
            return new ContactSyncExecutor(engineData);
        }
    }

    public class ContactServiceLocator : ServiceLocator
    {
        public override object GetClientService(Type serviceType)
        {
            if (serviceType == typeof(SyncExecutorFactory))
            {
                return new ContactSyncExecutorFactory();
            }

            // Returning null for every other type leaves those types to ServiceLocator's own
            // default factories.
            return null;
        }
    }

    public static class Program
    {
        public static void Main()
        {
            // Must be set before Execute, which fetches the executor factory through this
            // process-wide provider.
            SyncEngineHelper.Instance.ServiceProvider = new ContactServiceLocator();

            SyncEngineData engineData = new SyncEngineData();
            engineData.SyncDataType = SyncDataType.Contact;
            engineData.SyncMode = SyncMode.OneWayFast;
            engineData.SyncItemsTotalCountChanged += (sender, e) => Console.WriteLine("total: {0}", e.TotalCount);
            // Item arrives as object and holds a SyncCompareResultData<Contact>, whose Data is the
            // contact.
            engineData.SyncItemWorking += (sender, e) => Console.WriteLine("working: {0} {1}", e.ItemStatus, ((SyncCompareResultData<Contact>)e.Item).Data);
            engineData.SyncItemRunCompleted += (sender, e) => Console.WriteLine("completed: {0}", e.Result);

            SyncEngine engine = new SyncEngine();
            engine.SyncEngineDataList.Add(engineData);
            engine.Execute();

            foreach (string error in engineData.Errors)
            {
                Console.WriteLine("error: {0}", error);
            }
        }
    }
}
