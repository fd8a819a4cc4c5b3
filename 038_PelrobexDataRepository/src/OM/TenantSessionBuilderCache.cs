/*
 * Hands out one ThreadStaticSessionBuilder per tenant id, each with its session factory already
 * built. A builder is created on the first request for its tenant and kept for the cache's
 * lifetime.
 */
using System;
using System.Collections.Concurrent;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils.Model;
using IConfigurationProvider = Pelrobex.Utils.Model.IConfigurationProvider;

namespace Pelrobex.Data.Repository.OM
{
    public class TenantSessionBuilderCache : ISessionBuilderCache
    {
        private readonly IConfigurationProvider _configurationProvider;
        private readonly ConcurrentDictionary<int, Lazy<ISessionBuilder>> _buildersByTenant = new ConcurrentDictionary<int, Lazy<ISessionBuilder>>();
        
        public TenantSessionBuilderCache(IConfigurationProvider configurationProvider)
        {
            _configurationProvider = configurationProvider ?? throw new ArgumentNullException(nameof(configurationProvider));
        }

        public ISessionBuilder Get(int tenantId)
        {
            // GetOrAdd may run the value factory more than once under contention, but only one
            // Lazy is stored, and Lazy's default thread-safe mode runs CreateBuilder once for it.
            // If CreateBuilder throws, the Lazy keeps that exception and every later Get for that
            // tenant rethrows it.
            Lazy<ISessionBuilder> lazyBuilder = _buildersByTenant.GetOrAdd(tenantId, id => new Lazy<ISessionBuilder>(() 
                                                                                                => CreateBuilder(id)));                   
            
            return lazyBuilder.Value;
        }
        
        protected virtual ISessionBuilder CreateBuilder(int tenantId)
        {
            // Tenant 7, for example, gets the names "Tenant-7" and "tenant-7".
            var tenant = new TenantInfo(tenantId, $"Tenant-{tenantId}", $"tenant-{tenantId}");
            
            var tenantProvider = new SimpleTenantProvider( tenant );
            
            var threadStaticSessionBuilder = new ThreadStaticSessionBuilder(tenantProvider, _configurationProvider);
            threadStaticSessionBuilder.GetSessionFactory();
            
            return threadStaticSessionBuilder;
        }
    }
}
