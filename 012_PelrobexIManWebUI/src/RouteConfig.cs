// Missing class (called by Global.Application_Start, declared nowhere): the site's routes. Global maps the Web API
// routes itself and the pages are served under their own .aspx paths, so only the resource handlers (.axd) are kept
// out of routing.
using System.Web.Routing;

namespace Pelrobex.IManWebUI
{
    public static class RouteConfig
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.Ignore("{resource}.axd/{*pathInfo}");
        }
    }
}
