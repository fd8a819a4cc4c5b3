/*
 * Adds the request's correlation id as a response header before the rest of the pipeline runs, but
 * only for routed endpoints that are not marked exempt.
 */
using Microsoft.AspNetCore.Http;
using Pelrobex.Data.Transform.HttpListener.Helpers;
using Pelrobex.Data.Transform.HttpListener.Routing;
using System.Threading.Tasks;

namespace Pelrobex.Data.Transform.HttpListener.Middleware
{
    public class CorrelationIdMiddleware
    {
        private readonly RequestDelegate _next;

        public CorrelationIdMiddleware(RequestDelegate next) => _next = next;

        public Task InvokeAsync(HttpContext context)
        {
            var endpoint = context.GetEndpoint();
            // GetEndpoint is null when no route matched, so unmatched requests get no header.
            if (endpoint != null && endpoint.Metadata.GetMetadata<ListenerPipelineExemptMetadata>() == null)
            {
                context.Response.Headers[CorrelationIdAccessor.HEADER_NAME] = CorrelationIdAccessor.Get(context).ToString();
            }

            return _next(context);
        }
    }
}
