using NHibernate;

namespace Pelrobex.Utils.OM
{
    /// <summary>
    /// Gives out NHibernate sessions for one way of scoping them (per request, per thread, per WCF call...).
    /// </summary>
    public interface ISessionBuilder
    {
        ISession CurrentSession { get; }

        ISession OpenSession();
        void CloseSession();
        IStatelessSession OpenStatelessSession();
        ISessionFactory GetSessionFactory();
        NHibernate.Cfg.Configuration GetConfiguration();
    }
}
