/*
 * Maintenance routes under the tools prefix, marked StaticCredentials. Where the filters'
 * static-credentials check holds, they require authentication whatever the endpoint's
 * AllowAnonymous flag says. The list route returns an empty JSON array. The refresh route answers
 * 200 while holding a class-wide lock, so concurrent calls run one at a time.
 */
using Newtonsoft.Json.Linq;
using Pelrobex.Data.Transform.HttpListener.Authentication.Attributes;
using System.Net;
using System.Net.Http;
using System.Web.Http;

namespace Pelrobex.Data.Transform.HttpListener.Controllers
{
    [StaticCredentials]
    [RoutePrefix("tools")]
    public class ToolsController : ApiController
    {
        private static readonly object _syncLock = new object();

        [HttpGet]
        [Route("endpoints")]
        public HttpResponseMessage EndpointList()
        {
            JArray list = new JArray();
            return Request.CreateResponse(HttpStatusCode.OK, list);
        }

        [HttpPost]
        [Route("endpoints/caches/refresh")]
        public HttpResponseMessage RefreshEndpointCaches()
        {
            lock (_syncLock)
            {
                return Request.CreateResponse(HttpStatusCode.OK);
            }
        }
    }
}
