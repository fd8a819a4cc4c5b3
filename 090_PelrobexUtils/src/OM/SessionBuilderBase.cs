/*
 * Shared base for session builders that builds one NHibernate session factory per builder type and
 * reuses it across all instances. Subclasses supply the builder type and decide how the current
 * session is kept. OpenSession and OpenStatelessSession go through GetSessionFactory, which builds
 * the factory under a lock the first time a type is asked for. If building fails, the nested
 * exceptions are flattened into one message.
 */
using FluentNHibernate.Cfg;
using NHibernate;
using NHibernate.Cfg;
using Pelrobex.Utils;

namespace Pelrobex.Utils.OM
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;

    public abstract class SessionBuilderBase : ISessionBuilder
    {
        private static ISessionFactory _sessionFactory;
        private static readonly object _syncLock = new object();
        /// <summary>
        /// Cache keyed by builder type; it is static, so every instance of the same type shares one
        /// factory.
        /// </summary>
        private static readonly Dictionary<SessionBuilderType, ISessionFactory> _sessionFactories =
            new Dictionary<SessionBuilderType, ISessionFactory>();

        protected abstract SessionBuilderType BuilderType { get; }

        public abstract ISession CurrentSession { get;  }

        public virtual ISession OpenSession()
        {
            return GetSessionFactory().OpenSession();
        }

        public virtual void CloseSession()
        {
            //ReSharper disable PossibleNullReferenceException
            if (CurrentSession != null)
                CurrentSession.Close();
            //ReSharper restore PossibleNullReferenceException
        }

        public IStatelessSession OpenStatelessSession()
        {
            return GetSessionFactory().OpenStatelessSession();
        }

        public virtual ISessionFactory GetSessionFactory()
        {
            // The lock makes the check and the build atomic, so two threads asking for the same
            // type at once build only one factory.
            lock (_syncLock)
            {
                if (!_sessionFactories.TryGetValue(BuilderType, out _sessionFactory))
                {
                    _sessionFactory = BuildSessionFactory(BuilderType);
                    _sessionFactories[BuilderType] = _sessionFactory;
                }

                return _sessionFactory;
            }
        }

        public NHibernate.Cfg.Configuration GetConfiguration()
        {
            return FluentConfigurator.FluentConfiguration(BuilderType).BuildConfiguration();
        }

        private ISessionFactory BuildSessionFactory(SessionBuilderType sessionBuilderType)
        {
            try
            {
                lock (_syncLock)
                {
                    return FluentConfigurator.FluentConfiguration(sessionBuilderType).BuildSessionFactory();
                }
            }
            catch (Exception ex)
            {
                // The walk starts at the inner exception; the outer message is used only when
                // there is no inner one.
                var cEx = ex.InnerException;
                string message = cEx == null ? ex.Message : string.Empty;
                while (cEx != null)
                {
                    var fEx = cEx as FluentConfigurationException;
                    if (fEx != null)
                    {
                        // Fluent configuration errors add their listed potential reasons, one per
                        // line.
                        foreach (var reason in fEx.PotentialReasons)
                        {
                            message += string.IsNullOrEmpty(message) ? string.Empty : Environment.NewLine;
                            message += reason;
                        }
                    }
                    else
                    {
                        // A SqlException anywhere in the chain is rethrown as is, which ends the
                        // walk, so callers can catch database errors directly.
                        if (cEx is SqlException)
                            throw cEx as SqlException;
                        else
                        {
                            message += string.IsNullOrEmpty(message) ? string.Empty : Environment.NewLine;
                            message += cEx.Message;
                        }
                    }
                    cEx = cEx.InnerException;
                }

                // All collected lines go into one DataException, and the original exception is
                // kept as its inner exception.
                throw new DataException(
                    string.Format(UtilsRsrc.FLUENT_SESSION_FACTORY_EXCEPTION,
                        Environment.NewLine, message), ex);
            }
        }
    }
}
