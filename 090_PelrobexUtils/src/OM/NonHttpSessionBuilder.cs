/*
 * Session builder for use outside a web request that keeps one current session per builder
 * instance and opens it on first access.
 */
using NHibernate;
using Pelrobex.Utils;

namespace Pelrobex.Utils.OM
{
    public class NonHttpSessionBuilder : SessionBuilderBase
    {
        private ISession _currentSession;

        protected override SessionBuilderType BuilderType
        {
            get { return SessionBuilderType.NonHttp; }
        }

        public override ISession CurrentSession
        {
            get
            {
                return _currentSession ?? (_currentSession = OpenSession());
            }
        }

        public override ISession OpenSession()
        {
            // Every explicit OpenSession replaces the current session, so later CurrentSession
            // reads return the newest one.
            _currentSession = base.OpenSession();
            return _currentSession;
        }
    }
}
