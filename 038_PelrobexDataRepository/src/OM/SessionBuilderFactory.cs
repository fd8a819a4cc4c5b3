/*
 * Keeps one process-wide ISessionBuilder in a static field. The first successful GetBuilder call
 * creates a NonHttp or ThreadStatic builder. Every later call returns that same builder, whatever
 * type and providers it passes, until ReInitialise or CloseBuilderFactory clears it.
 * SimpleTenantProvider always hands back the one tenant it was given.
 */
using System;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils.Model;
using IConfigurationProvider = Pelrobex.Utils.Model.IConfigurationProvider;

namespace Pelrobex.Data.Repository.OM
{
    public static class SessionBuilderFactory
    {
        private static ISessionBuilder _currentBuilder;

        public static ISessionBuilder CurrentBuilder
        {
            get => _currentBuilder;
            // Setting this installs a builder that GetBuilder returns from then on, with no check
            // of its type.
            set => _currentBuilder = value;
        }

        public static ISessionBuilder GetBuilder(SessionBuilderType builderType)
        {
            // Passes null tenant and configuration providers; if this call creates the builder,
            // those nulls are what it stores.
            return GetBuilder(builderType, null, null);
        }

        public static ISessionBuilder GetBuilder(SessionBuilderType builderType, ITenantProvider tenantProvider, IConfigurationProvider configurationProvider)
        {
            if (_currentBuilder != null)
            {
                return _currentBuilder;
            }

            switch (builderType)
            {
                case SessionBuilderType.NonHttp:
                    _currentBuilder = new NonHttpSessionBuilder(tenantProvider, configurationProvider);
                    break;
                case SessionBuilderType.ThreadStatic:
                    _currentBuilder = new ThreadStaticSessionBuilder(tenantProvider, configurationProvider);
                    break;
                default:
                    // An unlisted type leaves nothing cached, so the next call tries to create a
                    // builder again.
                    _currentBuilder = null;
                    break;
            }

            return _currentBuilder;
        }

        public static void ReInitialise()
        {
            _currentBuilder = null;
        }

        public static void CloseBuilderFactory()
        {
            // Only drops the reference; sessions or factories held by the builder are not closed
            // here.
            _currentBuilder = null;
        }
    }

    class SimpleTenantProvider : ITenantProvider
    {
        private readonly ITenantInfo _tenantInfo;

        public SimpleTenantProvider(ITenantInfo tenantInfo)
        {
            _tenantInfo = tenantInfo;
        }

        public ITenantInfo GetTenant()
        {
            return _tenantInfo;
        }
    }
}
