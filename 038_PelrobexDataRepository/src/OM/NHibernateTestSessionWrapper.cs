/*
 * Builds the non-HTTP session factory on the first call, keeps it in a static field, and opens a
 * new session on every call.
 */
using NHibernate;

namespace Pelrobex.Data.Repository.OM
{
    public static class NHibernateTestSessionWrapper
    {
        static ISessionFactory _factory;
        public static ISession GetSession()
        {
            if (_factory == null)
                _factory = SessionBuilderFactory.GetBuilder(SessionBuilderType.NonHttp).GetSessionFactory();
            return _factory.OpenSession();
        }
    }
}
