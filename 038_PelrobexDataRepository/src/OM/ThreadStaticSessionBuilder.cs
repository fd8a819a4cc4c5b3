/*
 * Session builder that keeps the current session in NHibernate's current session context for this
 * instance's own factory. Reading CurrentSession binds a new session if none is bound, and
 * UnbindSession removes the bound session, flushes it and closes it.
 */
using NHibernate;
using NHibernate.Context;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils.Model;
using IConfigurationProvider = Pelrobex.Utils.Model.IConfigurationProvider;

namespace Pelrobex.Data.Repository.OM
{
    public class ThreadStaticSessionBuilder : SessionBuilderBase
    {
        public ThreadStaticSessionBuilder(ITenantProvider tenantProvider, IConfigurationProvider configurationProvider) : base(tenantProvider, configurationProvider) { }

        protected override SessionBuilderType BuilderType => SessionBuilderType.ThreadStatic;
        public override    ISession           CurrentSession
        {
            get
            {
                ISessionFactory sessionFactory = GetSessionFactory();
                if (!CurrentSessionContext.HasBind(sessionFactory))
                {
                    BindSession();
                }

                return sessionFactory.GetCurrentSession();
            }
        }

        public void BindSession()
        {
            // The session comes from the factory's own OpenSession rather than the base
            // OpenSession, so the multitenant filter is not enabled on it here.
            CurrentSessionContext.Bind(GetSessionFactory().OpenSession());
        }

        public void UnbindSession()
        {
            var sessionFactory = GetSessionFactory();
            if (CurrentSessionContext.HasBind(sessionFactory))
            {
                ISession session = CurrentSessionContext.Unbind(sessionFactory);
                if (session is null) return;
                try
                {
                    // Close runs in finally, so a failing Flush still releases the session before
                    // its exception escapes.
                    session.Flush();
                }
                finally
                {
                    session.Close();
                }
                session = null;
            }
        }
    }
}
