/*
 * Base for NHibernate session builders that open tenant-filtered sessions against SQL Server. One
 * Fluent configuration and its Configuration object are built once, under a static lock, and
 * shared by every instance of every subclass. Each instance then writes its own connection
 * settings and tenant-aware event listeners into that shared Configuration, builds its own session
 * factory from it, and keeps that factory for later calls. OpenSession takes sessions from that
 * factory and switches on the "multitenant" filter for the current tenant id. Subclasses supply
 * the builder type and decide how CurrentSession is found.
 */
using System;
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Context;
using NHibernate.Dialect;
using Pelrobex.Resources;
using Pelrobex.Tenancy.Model;
using Configuration = NHibernate.Cfg.Configuration;
using Encryption = Pelrobex.Utils.Encryption;
using Environment = System.Environment;
using IConfigurationProvider = Pelrobex.Utils.Model.IConfigurationProvider;

namespace Pelrobex.Data.Repository.OM
{
    public abstract class SessionBuilderBase : ISessionBuilder
    {
        /// <summary>
        /// These fields are static, so the first caller's builder type, tenant provider and
        /// configuration provider decide the mappings used by all later builders.
        /// </summary>
        private static FluentConfiguration _fluentConfigurations;
        private static Configuration _configuration;
        private static readonly object _syncLock = new object();

        private readonly ITenantProvider _tenantProvider;
        private           ISessionFactory _sessionFactory;

        private IConfigurationProvider _configurationProvider;

        public SessionBuilderBase(ITenantProvider tenantProvider, IConfigurationProvider configurationProvider)
        {
            _tenantProvider = tenantProvider;
            _configurationProvider = configurationProvider;
        }

        protected abstract SessionBuilderType BuilderType { get; }
        public abstract ISession              CurrentSession { get; }

        #region BUILD METHODS

        public virtual ISession OpenSession()
        {
            var tenantSessionFactory = GetSessionFactory();
            var tenantId             = _tenantProvider.GetTenant().Id;

            var connectionStr = $"{Encryption.DecryptString(_configurationProvider.DBConnectionStringDotNet, string.Empty)};MultipleActiveResultSets=True";
            MsSqlConfiguration.MsSql2012.ConnectionString(connectionStr).Dialect<MsSql2012Dialect>();
            ISession session = tenantSessionFactory.WithOptions().OpenSession();

            // Any enabled multitenant filter is switched off first, so no earlier setting of the
            // filter carries over.
            if (session.GetEnabledFilter("multitenant") != null)
                session.DisableFilter("multitenant");

            // A tenant id of 0 leaves the filter disabled; any other id, for example 12, enables
            // it with TENANTID = 12.
            if (tenantId != 0)
                session.EnableFilter("multitenant")
                       .SetParameter("TENANTID", tenantId);

            return session;
        }

        public virtual void CloseSession()
        {
            if (CurrentSession != null)
                CurrentSession.Close();
        }

        public IStatelessSession OpenStatelessSession()
        {
            return GetSessionFactory().OpenStatelessSession();
        }

        public virtual ISessionFactory GetSessionFactory()
        {            
            if ( _sessionFactory is null)
                _sessionFactory = BuildSessionFactory(BuilderType);
            return _sessionFactory;
        }

        public Configuration GetConfiguration()
        {
            // Builds a fresh Configuration on each call, separate from the cached static one and
            // without the connection string and listeners that BuildSessionFactory adds.
            Configuration     config             = FluentConfigurator.FluentConfiguration(BuilderType, _tenantProvider, _configurationProvider)
                                                                     .BuildConfiguration();
            return config;
        }

        protected ISessionFactory BuildSessionFactory(SessionBuilderType sessionBuilderType)
        {
            try
            {
                lock (_syncLock)
                {
                    // Only the first call in the process builds the configuration; later calls
                    // from any instance reuse it and ignore their own sessionBuilderType.
                    if (_fluentConfigurations is null)
                    {
                        _fluentConfigurations = FluentConfigurator.FluentConfiguration(sessionBuilderType, _tenantProvider, _configurationProvider);
                        _configuration        = _fluentConfigurations.BuildConfiguration();
                    }

                    var dotNetConnectionString =
                        $"{Encryption.DecryptString(_configurationProvider.DBConnectionStringDotNet, string.Empty)};MultipleActiveResultSets=True";
                    // These settings and the listener arrays below are written into the shared
                    // Configuration on every build, so each factory is made from what the latest
                    // builder put there. Holding the lock keeps two builds from mixing their
                    // changes.
                    _configuration.DataBaseIntegration(db =>
                                                       {
                                                           db.ConnectionString = dotNetConnectionString;
                                                           db.Dialect<MsSql2012Dialect>();
                                                           db.BatchSize = 100;
                                                           // Batch size 100 sends up to 100 statements per
                                                           // round trip; Timeout is the command timeout in
                                                           // seconds.
                                                           db.Timeout   = 30;
                                                       });

                    // One listener, bound to this instance's tenant provider, replaces whatever
                    // the pre-update, pre-insert, pre-delete and post-load slots held.
                    var multitenantAssuranceListener = new MultitenantAssuranceListener(_tenantProvider);
                    _configuration.EventListeners.PreUpdateEventListeners = new[] {multitenantAssuranceListener};
                    _configuration.EventListeners.PreInsertEventListeners = new[] {multitenantAssuranceListener};
                    _configuration.EventListeners.PreDeleteEventListeners = new[] {multitenantAssuranceListener};
                    _configuration.EventListeners.PostLoadEventListeners  = new[] {multitenantAssuranceListener};
                    return _configuration.BuildSessionFactory();
                }
            }
            catch (Exception ex)
            {
                Exception innerEx = ex.InnerException;
                // With no inner exception, the outer message is the whole message. Otherwise the
                // outer message is dropped and only the inner chain is reported, with each
                // FluentConfigurationException adding every one of its potential reasons as a
                // line.
                var message = innerEx is null 
                    ? ex.Message 
                    : string.Empty;

                
                while (innerEx != null)
                {
                    if (innerEx is FluentConfigurationException fluEx)
                    {
                        foreach (string reason in fluEx.PotentialReasons)
                        {
                            message += string.IsNullOrEmpty(message)
                                           ? string.Empty
                                           : Environment.NewLine;
                            message += reason;
                        }
                    }
                    else if (innerEx is System.Data.SqlClient.SqlException sglEx)
                    {
                        // A SQL Server error anywhere in the chain is rethrown on its own instead
                        // of being wrapped, and the messages gathered so far are not used.
                        throw sglEx;
                    }
                    else
                    {
                        // Lines are joined with newlines: inner messages "A" then "B" give "A",
                        // NewLine, "B".
                        message += string.IsNullOrEmpty(message)
                                       ? string.Empty
                                       : Environment.NewLine;
                        message += innerEx.Message;
                    }

                    innerEx = innerEx.InnerException;
                }

                // The resource format receives a newline and the gathered text, and the original
                // exception is kept as the inner exception.
                throw new RepositoryDataException(string.Format(RepositoryRsrc.FLUENT_SESSION_FACTORY_EXCEPTION,
                                                            Environment.NewLine,
                                                            message), ex);
            }
        }

        #endregion
    }
}
