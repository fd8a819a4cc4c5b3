/*
 * Rejects listener route candidates whose registered method differs from the request method, and
 * leaves other endpoints to normal matching.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.Routing.Matching;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelrobex.Data.Transform.HttpListener.Routing
{
    public class ListenerHttpMethodMatcherPolicy : MatcherPolicy, IEndpointSelectorPolicy
    {
        public override int Order => 0;

        /// <summary>
        /// Lets routing skip this policy for endpoint sets with no listener metadata.
        /// </summary>
        public bool AppliesToEndpoints(IReadOnlyList<Endpoint> endpoints) => endpoints.Any(endpoint => endpoint.Metadata.GetMetadata<HttpListenerEndpointMetadata>() != null);

        public Task ApplyAsync(HttpContext httpContext, CandidateSet candidates)
        {
            for (var i = 0; i < candidates.Count; i++)
            {
                var metadata = candidates[i].Endpoint.Metadata.GetMetadata<HttpListenerEndpointMetadata>();
                // The comparison ignores case, so a "post" request still matches a route
                // registered as "POST"; candidates without listener metadata are never invalidated
                // here.
                if (metadata != null && !string.Equals(metadata.HttpMethod, httpContext.Request.Method, StringComparison.OrdinalIgnoreCase))
                {
                    candidates.SetValidity(i, false);
                }
            }

            return Task.CompletedTask;
        }
    }
}
