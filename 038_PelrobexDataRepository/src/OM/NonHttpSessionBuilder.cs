/*
 * Session builder for non-HTTP use that remembers one session per builder instance.
 */
using Pelrobex.Tenancy.Model;
using NHibernate;
using NHibernate.Cfg;
using Pelrobex.Utils.Model;

namespace Pelrobex.Data.Repository.OM
{
    public class NonHttpSessionBuilder : SessionBuilderBase
    {
        private ISession _currentSession;

        public NonHttpSessionBuilder(ITenantProvider tenantProvider, IConfigurationProvider configurationProvider) : base(
            tenantProvider, configurationProvider)
        {
        }

        // This is only required to wrap the db stuff.  Can be removed when sprocs are no longer required...
        protected override SessionBuilderType BuilderType
        {
            get { return SessionBuilderType.NonHttp; }
        }

        public override ISession CurrentSession
        {
            get
            {
                // Opening goes through the OpenSession override, which stores the new session
                // itself.
                if (_currentSession != null)
                    return _currentSession;

                _currentSession = OpenSession();
                return _currentSession;
            }
        }

        /// <summary>
        /// Every call opens a new session and replaces the remembered one. After that,
        /// CurrentSession returns the latest session, not the first.
        /// </summary>
        public override ISession OpenSession()
        {
            _currentSession = base.OpenSession();
            return _currentSession;
        }
    }
}
