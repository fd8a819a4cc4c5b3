using System;
using NHibernate;
using NHibernate.Context;

namespace Pelrobex.Utils.OM
{
    /// <summary>
    /// Thread static session context
    /// </summary>
    /// <remarks>
    /// Other sessions inheriting this class need to call UnbindSession to tidy up SQl connections
    /// Otherthan Http contextual sessions whose sessions are cleaned up by a HttpModule.
    /// </remarks>
    public class ThreadStaticSessionBuilder : SessionBuilderBase
    {
        protected override SessionBuilderType BuilderType
        {
            get { return SessionBuilderType.ThreadStatic; }
        }

        /// <summary>
        /// Retrievet eh current session
        /// </summary>
        public override ISession CurrentSession
        {
            get
            {
                ISessionFactory factory = GetSessionFactory();
                // Binds lazily, so the first access on a thread gets a session without an explicit
                // BindSession; later reads reuse it.
                if (!CurrentSessionContext.HasBind(factory))
                {
                    BindSession();
                }
                return factory.GetCurrentSession();
            }
        }

        /// <summary>
        /// Bind the session
        /// </summary>
        public static void BindSession()
        {
            // Opens from SessionBuilderFactory.CurrentBuilder, not this instance. The binding goes
            // to whatever context that builder's factory was configured with.
            CurrentSessionContext.Bind(SessionBuilderFactory.CurrentBuilder.OpenSession());
        }

        /// <summary>
        /// Unbind the session
        /// </summary>
        public static void UnbindSession()
        {
            
            var sessionFactory = SessionBuilderFactory.CurrentBuilder.GetSessionFactory();
            if (CurrentSessionContext.HasBind(sessionFactory))
            {
                var session = CurrentSessionContext.Unbind(sessionFactory);
                if (session == null)
                    return;
                // Pending changes are written here, outside any transaction begun by this class.
                try
                {
                    session.Flush();
                }
                finally
                {
                    session.Close();
                }
                session = null;
            }
        }




    }
}
