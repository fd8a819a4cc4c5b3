using NHibernate;
using NHibernate.Context;
using System.ServiceModel;
using System.ServiceModel.Channels;
using ISession = NHibernate.ISession;

namespace Pelrobex.Utils.OM
{
    /// <summary>
    /// Wcf contextual session context
    /// </summary>
    public class WcfContextualSessionBuilder : SessionBuilderBase
    {
        /// <summary>
        /// Get the builder type
        /// </summary>
        protected override SessionBuilderType BuilderType
        {
            get { return SessionBuilderType.WcfContextual; }
        }

        /// <summary>
        /// Get the current session
        /// </summary>
        public override ISession CurrentSession
        {
            get
            {
                return GetSessionFactory().GetCurrentSession();
            }
        }

        /// <summary>
        /// Manually close the session
        /// </summary>
        public void CloseSession()
        {
            // The session is closed but stays bound, and its transaction is neither committed nor
            // rolled back here.
            if (GetSessionFactory() != null && CurrentSessionContext.HasBind(GetSessionFactory()))
            {
                GetSessionFactory().GetCurrentSession().Close();
            }
        }

        /// <summary>
        /// Bind the session
        /// </summary>
        public static void BindSession()
        {

            //Retrieve the session factory if there is one, otherwise get one to avoid using the wrong one
            ISessionBuilder factoryBuilder = SessionBuilderFactory.CurrentBuilder ?? SessionBuilderFactory.GetBuilder(SessionBuilderType.WcfContextual);

            //Need to instantitate an new session but you don't want to persit the session until unbind occurs
            ISession session = factoryBuilder.OpenSession();

            //Open a transaction to contain any writes
            session.BeginTransaction();

            
            //Bind the session into the current context
            CurrentSessionContext.Bind(session);
        }

        /// <summary>
        /// Unbind the session
        /// </summary>
        /// <remarks>
        /// Test if the reply message is a fault, if so , rollback, if not commit
        /// </remarks>
        public static void UnbindSession(ref Message reply)
        {
            //Unbind from the context
            var session =CurrentSessionContext.Unbind(SessionBuilderFactory.CurrentBuilder.GetSessionFactory());
            
            //Test the session
            if (session == null)
                return;

            //Get the trnasaction
            var transaction = session.GetCurrentTransaction();

            // Commit or rollback depends only on reply.IsFault, against the transaction opened in
            // BindSession. An exception from Commit still propagates to the caller.
            try
            {
                //Test to see if the transaction exists
                if (transaction != null && transaction.IsActive)
                {
                    //Test the outgoing message
                    if (reply.IsFault)
                        transaction.Rollback();
                    else
                        transaction.Commit();
                }
            }
            finally //Finally, close the session
            {
                // Always runs, so the transaction and session are released even when Commit or
                // Rollback throws.
                if (transaction != null)
                    transaction.Dispose();
                
                session.Dispose();
            }
        }
    }
}
