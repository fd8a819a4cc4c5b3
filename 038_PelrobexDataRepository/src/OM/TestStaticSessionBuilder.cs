/*
 * ThreadStatic-type session builder whose session factory lives in a static field. Every instance
 * of this class therefore shares the factory, and the tenant listener, of whichever instance asked
 * first. CurrentSession binds a new session to NHibernate's current session context when none is
 * bound. UnbindSession detaches the bound session, flushes it and closes it.
 */
using NHibernate;
using NHibernate.Context;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils.Model;
using IConfigurationProvider = Pelrobex.Utils.Model.IConfigurationProvider;

namespace Pelrobex.Data.Repository.OM
{
	public class TestStaticSessionBuilder : SessionBuilderBase
	{
        private static ISessionFactory _myStaticFactory;

		public TestStaticSessionBuilder(ITenantProvider tenantProvider, IConfigurationProvider configurationProvider ) : base(tenantProvider, configurationProvider){ }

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

		public override ISessionFactory GetSessionFactory()
		{
			if (_myStaticFactory != null) return _myStaticFactory;
			_myStaticFactory = base.GetSessionFactory();
			return _myStaticFactory;
		}

        public void BindSession()
        {
            // Opens straight from the factory, so OpenSession's tenant filter step is not applied
            // to the bound session.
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
                    // The finally block closes the session even when Flush throws, and the
                    // exception still propagates.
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
