// Missing class (called by Global.Application_Start, declared nowhere): the site's routes. Global maps the Web API
// routes itself and the pages are served under their own .aspx paths; Global's fallback for an unknown path
// (GetKnownPath) sends the browser to the three screens by route name, mapped here to their pages. The resource
// handlers (.axd) are kept out of routing.
using System.Web.Routing;

namespace Pelrobex.IManWebUI
{
    public static class RouteConfig
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.Ignore("{resource}.axd/{*pathInfo}");
            routes.MapPageRoute("Designer", "Design/Designer", "~/Design/DesignPage.aspx");
            routes.MapPageRoute("Scheduler", "Schedule/Scheduler", "~/Schedule/SchedulePage.aspx");
            routes.MapPageRoute("Setup", "Setup/Setup", "~/Setup/SetupPage.aspx");
        }
    }
}
