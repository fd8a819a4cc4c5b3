/*
 * Lazily builds the non-HTTP session factory on the first call and caches it statically. Every
 * call, the first included, opens a new session from that factory.
 */
using NHibernate;

namespace Pelrobex.Utils.OM
{
    public static class NHibernateTestSessionWrapper
    {
        private static ISessionFactory _factory;

        public static ISession GetSession()
        {
            if (ReferenceEquals(_factory, null))
                _factory = SessionBuilderFactory.GetBuilder(SessionBuilderType.NonHttp).GetSessionFactory();

            return _factory.OpenSession();
        }
    }
}
