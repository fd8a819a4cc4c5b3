using System;
using NHibernate;
using NHibernate.Context;

namespace Pelrobex.Utils.OM
{
    /// <summary>
    /// Wcf and Http Context Session Context
    /// </summary>
    public class ContextualSessionBuilder : SessionBuilderBase
    {
        /// <summary>
        /// Get the session type
        /// </summary>
        protected override SessionBuilderType BuilderType
        {
            get { return SessionBuilderType.HttpContextual; }
        }

        /// <summary>
        /// Current Session
        /// </summary>
        public override ISession CurrentSession
        {
            get
            {
                try
                {
                    // Uses the factory's configured current-session context. Any failure,
                    // including no bound session, falls back to a new unbound session that nothing
                    // here closes.
                    return SessionBuilderFactory.CurrentBuilder.GetSessionFactory().GetCurrentSession();
                }
                catch (Exception)
                {
                    return OpenSession();
                }
            }
        }


        /// <summary>
        /// Bind Session
        /// </summary>
        /// <param name="context"></param>
        public static void BindSession(object context)
        {
            // Opens from CurrentBuilder and binds through the factory's configured context, which
            // is "web" for HttpContextual.
            CurrentSessionContext.Bind(SessionBuilderFactory.CurrentBuilder.OpenSession());
        }

        /// <summary>
        /// Unbind Session
        /// </summary>
        /// <param name="context"></param>
        public static void UnbindSession(object context)
        {
            var sessionFactory = SessionBuilderFactory.CurrentBuilder.GetSessionFactory();
            // There is no HasBind check. A null result means nothing was bound, and the method
            // returns quietly.
            var session = CurrentSessionContext.Unbind(sessionFactory);
            if (session == null)
                return;
            try
            {
                session.Flush();
            }
            finally
            {
                session.Close();
            }
        }
    }
}
