/*
 * Turns route and cluster definitions from the settings type into YARP route and cluster
 * configuration. GetReverseProxyConfig first builds an intermediate model of routes and clusters.
 * GetRouteConfigs and GetClusterConfigs each call it afresh and copy that model into YARP's types,
 * so every call rebuilds the settings object and rereads the definitions.
 */
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.ReverseProxy.Yarp.Models;
using Pelrobex.Utils.Windows.Implementation;
using YarpDestinationConfig = Yarp.ReverseProxy.Configuration.DestinationConfig;

namespace Pelrobex.ReverseProxy.Yarp;

public static class ReverseProxyConfigurationProvider
{
	public static ReverseProxyConfig GetReverseProxyConfig()
	{
		// Cluster definitions need an instance built on a Windows-backed certificate service
		// factory; route definitions come from a static call.
		var yarpSettings = new YarpReverseProxySettings(new CertificateServiceFactory(new WindowsConfigurationProvider()));

		// Duplicate RouteKey values make ToDictionary throw. Every route gets the same shape of
		// transform: its prefix removed, the original Host kept, and the Cookie header set to a
		// fixed value.
		var routes = YarpReverseProxySettings.GetRouteDefinitions()
											 .ToDictionary(route => route.RouteKey,
													route => new RouteConfig
													{
														ClusterId = route.ClusterId,
														CorsPolicy = route.CorsPolicy,
														AuthorizationPolicy = route.AuthorizationPolicy,
														Match = new MatchConfig { Path = route.Path },
														Transforms =
														[
															new TransformConfig
															{
																PathRemovePrefix = route.PathRemovePrefix,
																RequestHeaderOriginalHost = true,
																RequestHeader = "Cookie",
																Set = "forwarded-cookie-header-value"
															}
														]
													});

		// Definitions that share a ClusterKey merge, so (A,d1), (A,d2) and (B,d1) give cluster A
		// with two destinations and cluster B with one; a repeated DestinationKey inside one
		// cluster throws.
		var clusters = yarpSettings.GetClusterDefinitions()
								   .GroupBy(cluster => cluster.ClusterKey)
								   .ToDictionary(
									   group => group.Key,
									   group => new ClusterConfig
									   {
										   Destinations = group.ToDictionary(
												cluster => cluster.DestinationKey,
												cluster => new DestinationConfig { Address = cluster.Address }),
										   HttpRequest = new HttpRequestConfig
										   {
											   AllowWebSocket = true
										   }
									   });

		return new ReverseProxyConfig
		{
			Routes = routes,
			Clusters = clusters
		};
	}

	/// <summary>
	/// One transform becomes three YARP entries, so a route with one transform yields three; the
	/// flag true prints as "True" and is lowered to "true".
	/// </summary>
	public static IReadOnlyList<global::Yarp.ReverseProxy.Configuration.RouteConfig> GetRouteConfigs()
	{
		var config = GetReverseProxyConfig();

		// PathRemovePrefix, the original Host flag and the Cookie header setting each become a
		// YARP transform dictionary; the WebSocket flag is dropped here.
		return config.Routes.Select(route => new global::Yarp.ReverseProxy.Configuration.RouteConfig
		{
			RouteId = route.Key,
			ClusterId = route.Value.ClusterId,
			AuthorizationPolicy = route.Value.AuthorizationPolicy,
			CorsPolicy = route.Value.CorsPolicy,
			Match = new global::Yarp.ReverseProxy.Configuration.RouteMatch
			{
				Path = route.Value.Match.Path
			},
			Transforms = route.Value.Transforms.SelectMany(transform => new[]
			{
				new Dictionary<string, string> { { "PathRemovePrefix", transform.PathRemovePrefix } },
				new Dictionary<string, string> { { "RequestHeaderOriginalHost", transform.RequestHeaderOriginalHost.ToString().ToLowerInvariant() } },
				new Dictionary<string, string> { { "RequestHeader", transform.RequestHeader }, { "Set", transform.Set } }
			}).ToList()
		}).ToList();
	}

	public static IReadOnlyList<global::Yarp.ReverseProxy.Configuration.ClusterConfig> GetClusterConfigs()
	{
		var config = GetReverseProxyConfig();

		return config.Clusters.Select(cluster => new global::Yarp.ReverseProxy.Configuration.ClusterConfig
		{
			// Only the cluster key and the destination addresses reach the YARP cluster.
			ClusterId = cluster.Key,
			Destinations = cluster.Value.Destinations.ToDictionary(
				destination => destination.Key,
				destination => new YarpDestinationConfig { Address = destination.Value.Address })
		}).ToList();
	}
}
