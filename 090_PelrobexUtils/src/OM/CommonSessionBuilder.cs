/*
 * Keeps one NHibernate session per HTTP request in HttpContext.Items under the key
 * NHibernateSession. CommonSessionModule opens the session at BeginRequest, then flushes and
 * closes it at EndRequest. CommonSessionBuilder.CurrentSession returns that stored session or, if
 * none is stored, opens one and stores it under the same key. Each class holds its own copy of the
 * key, and the two must match or the module would not close sessions the builder opens.
 */
using System;
using NHibernate;
using NHibernate.Context;
using System.Web;

namespace Pelrobex.Utils.OM
{
    /// <summary>
    /// Common session context that can be used by all client assemblies up stream
    /// </summary>
    public class CommonSessionBuilder : SessionBuilderBase
    {
        private const string _constSessionKey = "NHibernateSession";

        /// <summary>
        /// Return the session type
        /// </summary>
        protected override SessionBuilderType BuilderType
        {
            get { return SessionBuilderType.HttpNonContextual; }
        }

        /// <summary>
        /// Current Session
        /// </summary>
        public override ISession CurrentSession
        {
            get
            {
                var context = HttpContext.Current;
                // Reads HttpContext.Current without a null check, so this property must be used
                // inside an HTTP request.
                ISession currentSession = context.Items[_constSessionKey] as ISession;

                if (currentSession == null)
                {
                    currentSession = this.OpenSession();
                    context.Items[_constSessionKey] = currentSession;
                }
                return currentSession;
            }
        }
    }

    /// <summary>
    /// Http module opening a session per request
    /// </summary>
    public class CommonSessionModule : IHttpModule
    {
        private const string _constSessionKey = "NHibernateSession";

        public void Init(HttpApplication context)
        {
            context.BeginRequest += new EventHandler(context_BeginRequest);
            context.EndRequest += new EventHandler(context_EndRequest);
        }




        public void Dispose()
        {
        }

        private static void context_BeginRequest(object sender, EventArgs e)
        {
            var context = ((HttpApplication)sender).Context;
            
            //Get the Session from the session factory
            ISessionBuilder builder = SessionBuilderFactory.CurrentBuilder;

            // Opens a new session on every request and overwrites whatever is already stored under
            // the key.
            context.Items[_constSessionKey] = builder.OpenSession();
        }


        private static void context_EndRequest(object sender, EventArgs e)
        {
            var context = ((HttpApplication)sender).Context;
            
            var session = context.Items[_constSessionKey] as ISession;
            
            if (session != null)
            {
                try
                {
                    // Flush runs before Close. The finally block closes the session and clears the
                    // item even when the flush throws, and that exception then propagates out of
                    // EndRequest.
                    session.Flush();
                }
                finally
                {
                    session.Close();
                    context.Items[_constSessionKey] = null;
                }
            }
            
            context.Items[_constSessionKey] = null;
        }
    }
}
