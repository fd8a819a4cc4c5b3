/*
 * Action filter that, after an action runs, adds Access-Control-Allow-Origin "*" so browsers on
 * any origin can read the response; nothing is added when no response exists.
 */
using System.Net.Http;
using System.Web.Http.Filters;

namespace Pelrobex.Data.Transform.HttpListener.Controllers
{
    public class AllowCrossSiteJsonAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {
            if (actionExecutedContext.Response != null)
                actionExecutedContext.Response.Headers.Add("Access-Control-Allow-Origin", "*");

            base.OnActionExecuted(actionExecutedContext);
        }
    }
}
