/*
 * Serves an OpenAPI JSON schema describing the listener endpoints, built on each GET from the
 * endpoint service's current map and the job definitions. Each request resolves its services from
 * a new Autofac lifetime scope, which stays open until the document has been serialized. Both
 * authentication filters return early for this controller, and the cross-site attribute adds an
 * any-origin header.
 */
using Autofac;
using Pelrobex.Data.Transform.HttpListener.Interfaces;
using Pelrobex.Data.Transform.WebAPI.OpenAPI;
using Pelrobex.JobDefinition;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web.Http;

namespace Pelrobex.Data.Transform.HttpListener.Controllers
{
    public class OpenApiController : ApiController
    {
        public const string OPEN_API_ROUTE = "openapi/schema";

        [HttpGet]
        [AllowCrossSiteJson]
        public async Task<HttpResponseMessage> Handle()
        {
            using (ILifetimeScope scope = AutofacConfig.Container.BeginLifetimeScope())
            {
                JobDefinitionLoader jobDefinitionLoader = scope.Resolve<JobDefinitionLoader>();

                IHttpListenerEndpointService httpListenerEndpointService = scope.Resolve<IHttpListenerEndpointService>();

                PathDefinitionGenerator generator = new PathDefinitionGenerator(httpListenerEndpointService.Endpoints.Values,
                    jobDefinitionLoader);

                string openApiDocument = await generator.GetSerializedDocument();

                return CreateResponse(openApiDocument);
            }
        }

        private HttpResponseMessage CreateResponse(string openApiDocument)
        {
            HttpResponseMessage respMessage =
               Request.CreateResponse(HttpStatusCode.OK);

            // The body is always UTF-8 JSON with status 200; generation errors are not caught in
            // this controller.
            respMessage.Content = new StringContent(openApiDocument, Encoding.UTF8, "application/json");

            return respMessage;
        }
    }
}
