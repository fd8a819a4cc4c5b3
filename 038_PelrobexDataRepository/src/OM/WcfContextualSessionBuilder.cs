/*
 * Runs one NHibernate session and transaction per WCF request. BindSession opens a session and
 * begins a transaction when a request starts. UnbindSession then detaches that session from the
 * current session context, and commits or rolls back depending on whether the reply is a fault.
 * Finally it disposes the session.
 */
using NHibernate;
using NHibernate.Context;
using System.ServiceModel.Channels;
using ISession = NHibernate.ISession;

namespace Pelrobex.Data.Repository.OM
{
    #region class WcfContextualSessionBuilder

    public class WcfContextualSessionBuilder : SessionBuilderBase 
    {
        public WcfContextualSessionBuilder() : base(null, null) { }
        protected override SessionBuilderType BuilderType { get { return SessionBuilderType.WcfContextual; } }
        /// <summary>
        /// Resolved through the session factory's current-session context, so it needs a session
        /// bound to that context first.
        /// </summary>
        public override ISession CurrentSession => GetSessionFactory().GetCurrentSession();

        /// <summary>
        /// Closes the bound session only when one is bound; the session is not unbound from the
        /// context.
        /// </summary>
        public void CloseSession()
        {
            if (GetSessionFactory() != null && CurrentSessionContext.HasBind(GetSessionFactory()))
            {
                GetSessionFactory().GetCurrentSession().Close();
            }
        }

        public static void BindSession()
        {
            // When no builder is registered, a ThreadStaticSessionBuilder is installed and used to
            // open the session, not this class.
            if (SessionBuilderFactory.CurrentBuilder == null)
            {
                SessionBuilderFactory.CurrentBuilder = new ThreadStaticSessionBuilder(null, null);
            }
            SessionBuilderFactory.CurrentBuilder.OpenSession().BeginTransaction();
        }
 
        public static void UnbindSession(ref Message reply)
        {
            // Unbind returns null when no session is bound, so a request where BindSession never
            // ran does nothing here.
            var session = CurrentSessionContext.Unbind(SessionBuilderFactory.CurrentBuilder.GetSessionFactory());
            if (session != null)
            {
                try
                {
                    using (var transaction = session.GetCurrentTransaction())
                    {
                        // A transaction that is no longer active has already been committed or
                        // rolled back, so it is left alone.
                        if (transaction != null && transaction.IsActive)
                        {
                            if (reply.IsFault)
                            {
                                transaction.Rollback();
                            }
                            else
                            {
                                transaction.Commit();
                            }
                        }
                    }
                }
                finally
                {
                    session.Dispose();
                }
            }
        }
    }

    #endregion
}
