/*
 * Gives access to NHibernate sessions: the current session, opening and closing one, opening a
 * stateless session, and the session factory and configuration.
 */
using NHibernate;
using NHibernate.Cfg;


namespace Pelrobex.Data.Repository.OM
{
    public interface ISessionBuilder
    {
        ISession CurrentSession { get; }

        ISession OpenSession();
        void CloseSession();
        IStatelessSession OpenStatelessSession();
        ISessionFactory GetSessionFactory();
        Configuration GetConfiguration();
   }
}
