/*
 * Describes one proxy route: its key, target cluster, optional CORS and authorization policy
 * names, match template and path prefix to strip.
 */
namespace Pelrobex.Authorization.OpenIdDict.Utils
{
    public class RouteDefinition
    {
        public string RouteKey { get; set; }
        public string ClusterId { get; set; }
        public string CorsPolicy { get; set; }
        public string AuthorizationPolicy { get; set; }
        public string Path { get; set; }
        public string PathRemovePrefix { get; set; }
    }
}
