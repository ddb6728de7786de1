/*
 * Resolves the engine's factory services. A subclass can supply its own instance of any type
 * through GetClientService before the built-in factories are tried.
 */
using System;
using System.Globalization;
using System.Security.Permissions;

namespace SyncLibrary.Framework
{
    public class ServiceLocator : IServiceProvider
    {
        public object GetService(Type serviceType)
        {
            object clientService = this.GetClientService(serviceType);
            if (clientService != null)
            {
                return clientService;
            }

            // Each call builds a fresh factory, so no state is shared between lookups.
            if (serviceType == typeof(SyncExecutorFactory))
            {
                return new SyncExecutorFactory();
            }

            if (serviceType == typeof(SyncDataProviderFactory))
            {
                return new SyncDataProviderFactory();
            }

            if (serviceType == typeof(SyncTransferProviderFactory))
            {
                return new SyncTransferProviderFactory();
            }

            if (serviceType == typeof(SyncCompareStrategyFactory))
            {
                return new SyncCompareStrategyFactory();
            }
            
            if (serviceType == typeof(SyncTransferStrategyFactory))
            {
                return new SyncTransferStrategyFactory();
            }

            // Any other type that has no client override fails here instead of returning null.
            throw new NotImplementedException(string.Format(CultureInfo.CurrentCulture, "Cannot create instance of {0}", serviceType));
        }

        /// <summary>
        /// Override this to replace or add services; returning null falls back to the defaults
        /// above.
        /// </summary>
        public virtual object GetClientService(Type serviceType)
        {
            return null;
        }
    }
}
