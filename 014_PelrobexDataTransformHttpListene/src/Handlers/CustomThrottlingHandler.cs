/*
 * Builds the identity that WebApiThrottle counts requests by: a client key, the client IP and the
 * route template.
 */
using System.Linq;
using System.Net.Http;
using WebApiThrottle;

namespace Pelrobex.Data.Transform.HttpListener.Handlers
{
    public class CustomThrottlingHandler : ThrottlingHandler
    {
        public CustomThrottlingHandler(ThrottlePolicy policy, IPolicyRepository policyRepository,
            IThrottleRepository repository, IThrottleLogger logger)
            : base(policy, policyRepository, repository, logger)
        {
        }

        protected override RequestIdentity SetIdentity(HttpRequestMessage request)
        {
            // Requests without the header all share the ANONYMOUS key; upper-casing makes tokens
            // that differ only in case count as one client.
            var clientKey = "ANONYMOUS";

            if (request.Headers.TryGetValues("X-User-Token", out var values))
            {
                clientKey = values.First().ToUpperInvariant();
            }

            // Using the route template means items/1 and items/2 under the template items/{id} are
            // throttled as one endpoint.
            var identity = new RequestIdentity {
                ClientKey = clientKey,
                ClientIp = GetClientIp(request).ToString(),
                Endpoint = request.GetRouteData().Route.RouteTemplate
            };

            return identity;
        }
    }
}
