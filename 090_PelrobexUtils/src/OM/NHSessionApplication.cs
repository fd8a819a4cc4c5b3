/*
 * Web application base whose start handler asks the subclass for a session builder and stores it
 * in application state under the "SessionBuilder" key.
 */
using System;
using System.Web;

namespace Pelrobex.Utils.OM
{
    public abstract class NHSessionApplication : HttpApplication
    {
        protected abstract ISessionBuilder GetSessionBuilder();

        protected void Application_Start(object sender, EventArgs e)
        {
            ISessionBuilder m_SessionBuilder = GetSessionBuilder();
            HttpContext.Current.Application["SessionBuilder"] = m_SessionBuilder;
        }
    }
}
