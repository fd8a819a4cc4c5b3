/*
 * Exposes one GET endpoint, api/empty/ping, that always answers with a fixed HTML fragment.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;

namespace Pelrobex.IManWebUI.Design
{
    [RoutePrefix("api/empty")]
    public class EmptyController : ApiController
    {
        [HttpGet]
        [Route("ping")]
        public HttpResponseMessage Ping()
        {
            var response = new HttpResponseMessage();
            response.Content = new StringContent("<div>Hello World</div>");
            // Setting text/html is needed because StringContent otherwise defaults to text/plain.
            response.Content.Headers.ContentType = new MediaTypeHeaderValue("text/html");
            return response;
        }
    }
}
