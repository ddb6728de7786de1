/*
 * Process-wide singleton that gives the engine its services and a shared cancel flag; it starts
 * with the default ServiceLocator.
 */
using System;

namespace SyncLibrary.Framework
{
    public class SyncEngineHelper
    {
        private static readonly SyncEngineHelper instance = new SyncEngineHelper();

        private SyncEngineHelper()
        {
            this.ServiceProvider = new ServiceLocator();
        }

        public static SyncEngineHelper Instance
        {
            get { return instance; }
        }

        public IServiceProvider ServiceProvider { get; set; }

        public bool IsCanceled { get; set; }

        public T GetService<T>()
        {
            // The cast throws InvalidCastException if the provider returns some other type.
            return (T)this.ServiceProvider.GetService(typeof(T));
        }
    }
}
