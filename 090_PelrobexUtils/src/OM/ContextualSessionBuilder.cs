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
                // Uses the factory's configured current-session context. With no session bound
                // yet, one is opened and bound, so UnbindSession closes it; other failures are
                // thrown to the caller.
                var sessionFactory = SessionBuilderFactory.CurrentBuilder.GetSessionFactory();
                if (!CurrentSessionContext.HasBind(sessionFactory))
                    BindSession(null);
                return sessionFactory.GetCurrentSession();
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
