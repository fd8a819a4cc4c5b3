/*
 * Plain settings objects for proxy routes and clusters, each kept in a dictionary keyed by its id;
 * the configuration provider fills them and then copies them into YARP's own route and cluster
 * types.
 */
namespace Pelrobex.ReverseProxy.Yarp.Models;

public class ReverseProxyConfig
{
	public Dictionary<string, RouteConfig> Routes { get; set; } = new();
	public Dictionary<string, ClusterConfig> Clusters { get; set; } = new();
}

public class RouteConfig
{
	public string ClusterId { get; set; }
	public string CorsPolicy { get; set; }
	public string AuthorizationPolicy { get; set; }
	public MatchConfig Match { get; set; }
	public List<TransformConfig> Transforms { get; set; } = new();
}

public class MatchConfig
{
	public string Path { get; set; }
}

/// <summary>
/// One entry carries several transform settings at once; the provider splits it into separate YARP
/// transform dictionaries, one per setting.
/// </summary>
public class TransformConfig
{
	public string PathRemovePrefix { get; set; }
	public bool? RequestHeaderOriginalHost { get; set; }
	public string RequestHeader { get; set; }
	public string Set { get; set; }
}

public class ClusterConfig
{
	public Dictionary<string, DestinationConfig> Destinations { get; set; } = new();
	public HttpRequestConfig HttpRequest { get; set; } = new();
}

public class DestinationConfig
{
	public string Address { get; set; }
}

public class HttpRequestConfig
{
	public bool AllowWebSocket { get; set; }
}
