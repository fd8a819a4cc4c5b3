/*
 * Builds the Fluent NHibernate configuration. Mappings come from the assembly containing Lookup.
 * Conventions come from the assembly containing EnumConvention, plus NotNullConvention and
 * DefaultValueConvention. SQL errors are routed through SqlExceptionConverter. FluentConfiguration
 * then chooses how the current session is tracked, per HTTP request or per thread, based on the
 * requested builder type. RebuildConfiguration runs the same build and discards the result.
 */
using System;
using System.Runtime.Serialization;
using FluentNHibernate.Cfg;
using NHibernate;
using Pelrobex.Data.Repository.Lookups;
using Pelrobex.Resources;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils;
using Pelrobex.Utils.Model;

namespace Pelrobex.Data.Repository.OM
{
    public class FluentConfigurator
    {
        private const string SERIALISED_CONFIG = "serflu.cfg";

        public static FluentConfiguration FluentConfiguration(SessionBuilderType sessionBuilderType, ITenantProvider tenantProvider, IConfigurationProvider configurationProvider)
        {
            FluentConfiguration fluentConfiguration = null;
            try
            {
                // A SerializationException here causes exactly one more identical build. A second
                // failure, or any other exception type, propagates to the caller.
                fluentConfiguration = RebuildConfigurationInternal(tenantProvider, configurationProvider);
            }
                // Lets give this a try
                // There is a potential issue with the Fluent Nhibernate assemblies not being retrieved in IIS context
            catch (SerializationException)
            {
                fluentConfiguration = RebuildConfigurationInternal(tenantProvider, configurationProvider);
            }

            switch (sessionBuilderType)
            {
                case SessionBuilderType.HttpContextual:
                    // "web" is NHibernate's short name for the web session context, which binds
                    // the current session to the HTTP context.
                    return fluentConfiguration.CurrentSessionContext("web");
                case SessionBuilderType.ThreadStatic:
                    // Binds the current session to the calling thread, which
                    // ThreadStaticSessionBuilder relies on.
                    return fluentConfiguration.CurrentSessionContext<NHibernate.Context.ThreadStaticSessionContext>();
                default:
                    // Any other builder type returns the configuration with no current-session
                    // context set.
                    return fluentConfiguration;
            }
        }


        /// <summary>
        /// The built configuration is thrown away, so the only effect is running the build and
        /// surfacing any mapping or configuration exception.
        /// </summary>
        public static void RebuildConfiguration(ITenantProvider tenantProvider, IConfigurationProvider configurationProvider)
        {
            RebuildConfigurationInternal(tenantProvider, configurationProvider);
        }
        private static FluentConfiguration RebuildConfigurationInternal(ITenantProvider tenantProvider, IConfigurationProvider configurationProvider)
        {
            var fluentConfiguration = Fluently.Configure()
                .Mappings(y =>
                          {
                              y.FluentMappings.AddFromAssemblyOf<Lookup>().Conventions
                                  .AddFromAssemblyOf<EnumConvention>()
                                  .Conventions.Add(typeof(NotNullConvention))
                                  .Conventions.Add(typeof(DefaultValueConvention));
                              
                          })
                .ExposeConfiguration(c =>
                {
                    // Makes NHibernate convert ADO.NET exceptions through SqlExceptionConverter,
                    // which NHibernateExceptionTranslator callers then receive.
                    c.SetProperty("sql_exception_converter", typeof(SqlExceptionConverter).AssemblyQualifiedName);
                });

            // Building here compiles the mappings now, so errors surface inside this method rather
            // than at first session use. The FluentConfiguration is still returned so callers can
            // keep chaining settings.
            fluentConfiguration.BuildConfiguration();

            return fluentConfiguration;
        }



    }
}
