// Missing class (the base of 012's Global, declared nowhere): a web application that builds its session builder at
// start and keeps it in application state, as Pelrobex.Utils.OM.NHSessionApplication does for the older builder.
using System.Web;

namespace Pelrobex.Data.Repository.OM
{
    public abstract class NHSessionApplication2 : HttpApplication
    {
        protected abstract ISessionBuilder GetSessionBuilder();

        protected virtual void Application_Start()
        {
            HttpContext.Current.Application["SessionBuilder"] = GetSessionBuilder();
        }
    }
}
