/*
 * Session helpers: one starts a transaction at serializable isolation; the other commits the
 * session's current transaction and does nothing when there is none.
 */
using System.Data;
using NHibernate;

namespace Pelrobex.Data.Repository.OM
{
    public static class TransactionExtensions
    {
        public static ITransaction BeginSerializableTransaction(this ISession session)
        {
            return session.BeginTransaction(IsolationLevel.Serializable);
        }

        public static void Commit(this ISession session)
        {
            session.GetCurrentTransaction()?.Commit();
        }    
    }
}
