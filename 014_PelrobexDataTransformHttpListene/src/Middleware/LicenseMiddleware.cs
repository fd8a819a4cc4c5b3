/*
 * Limits how many routed, non-exempt requests one middleware instance lets through, and answers
 * the rest with a 422 JSON body instead of calling the next delegate.
 */
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Pelrobex.Data.Transform.HttpListener.Routing;
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Transform.HttpListener.Middleware
{
    public class LicenseMiddleware
    {
        private const string TOO_MANY_REQUESTS_TITLE = "Exceeded Trial Request Limit";
        private const string TOO_MANY_REQUESTS_MSG = "The current IMan instance is unlicensed. You can only invoke 15 requests. Please reset the IIS Application Pool to get another 15 requests.";
        private const int UNPROCESSABLE_ENTITY = 422;
        private const int MAX_REQUESTS = 15;

        private readonly RequestDelegate _next;
        /// <summary>
        /// Shared by all concurrent requests through this instance and only ever incremented.
        /// </summary>
        private int _requests;

        public LicenseMiddleware(RequestDelegate next) => _next = next;

        public async Task InvokeAsync(HttpContext context)
        {
            var endpoint = context.GetEndpoint();
            // Unmatched and exempt requests pass through without touching the counter.
            if (endpoint == null || endpoint.Metadata.GetMetadata<ListenerPipelineExemptMetadata>() != null)
            {
                await _next(context);
                return;
            }

            // Increment returns the new count, so requests counted 1 through 16 pass on and each
            // one counted 17 or higher is refused.
            if (Interlocked.Increment(ref _requests) > MAX_REQUESTS + 1)
            {
                context.Response.StatusCode = UNPROCESSABLE_ENTITY;
                var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new TooManyRequests()));
                context.Response.ContentType = "application/json; charset=utf-8";
                // The body is written directly, so the headers and length must be set before
                // WriteAsync starts the response.
                context.Response.ContentLength = bytes.Length;
                await context.Response.Body.WriteAsync(bytes);
                return;
            }

            await _next(context);
        }

        private class TooManyRequests
        {
            public string Title { get; } = TOO_MANY_REQUESTS_TITLE;
            public string Message { get; } = TOO_MANY_REQUESTS_MSG;
        }
    }
}
