/*
 * Produces the route and cluster lists for a YARP reverse proxy. GetRouteDefinitions is static and
 * needs no state. GetClusterDefinitions needs the certificate factory passed to the constructor,
 * because it builds most addresses from the certificate's host name through Addresses and
 * ServiceUrlBuilder. Routes refer to clusters by the shared Clusters keys. Both methods read
 * ASPNETCORE_ENVIRONMENT and Chat__Enabled on every call, so the two lists match only while those
 * variables stay the same between calls.
 */
using Pelrobex.Utils.Model;
using System;
using System.Collections.Generic;

namespace Pelrobex.Authorization.OpenIdDict.Utils
{
    public class YarpReverseProxySettings
    {
        /// <summary>
        /// Not null-checked here; a null value surfaces as ArgumentNullException when
        /// GetClusterDefinitions builds its first Addresses.
        /// </summary>
        private IHostingCertificateServiceFactory _certificateServiceFactory;

        /// <summary>
        /// Resolves the certificate-based back-end addresses once, in the constructor, through one
        /// ServiceUrlBuilder, so a single certificate load covers every instance field.
        /// </summary>
        public class Addresses
        {
            private readonly IHostingCertificateServiceFactory _certificateServiceFactory;
            private readonly ServiceUrlBuilder _urlBuilder;

            public readonly string WebFormUIAddress;
            public readonly string MetadataAddress;
            public readonly string EntityCheckAddress;
            public readonly string EntityPersistenceAddress;
            public readonly string LogServiceAddress;
            public readonly string DataServiceAddress;
            public readonly string OAuthBffAddress;
            public readonly string IntegrationDesignAddress;
            public readonly string AuthAddress;
            public readonly string AuditLogAddress;
            public readonly string ChatOrchestratorAddress;

            /// <summary>
            /// A fixed plain-http local address, independent of the certificate host; its cluster
            /// is added only outside Production.
            /// </summary>
            public static readonly string BlazorUIAddress = "http://localhost:5058";
            /// <summary>
            /// A fixed external address, independent of the certificate host, used by the WhatsNew
            /// cluster in every environment.
            /// </summary>
            public static readonly string WhatsNewAddress = "https://whatsnew.product.example/";
            public Addresses(IHostingCertificateServiceFactory certificateServiceFactory)
            {
                _certificateServiceFactory = certificateServiceFactory ?? throw new ArgumentNullException(nameof(certificateServiceFactory));
                _urlBuilder = new ServiceUrlBuilder(_certificateServiceFactory);

                WebFormUIAddress = $"{_urlBuilder.IManIISWebUIUrl}/IMan/";
                MetadataAddress = $"{_urlBuilder.MetaDataServiceUrl}metadata-api";
                EntityCheckAddress = $"{_urlBuilder.EntityCheckServiceUrl}entityCheck-api";
                EntityPersistenceAddress = $"{_urlBuilder.EntityPersistenceServiceUrl}entity-api";
                // These four destinations are the bare base URL, trailing slash included.
                LogServiceAddress = $"{_urlBuilder.LoggingServiceUrl}";
                DataServiceAddress = $"{_urlBuilder.DataServiceUrl}";
                OAuthBffAddress = $"{_urlBuilder.OAuthBffServiceUrl}";
                IntegrationDesignAddress = $"{_urlBuilder.IntegrationServiceUrl}integration-api";
                AuthAddress = $"{_urlBuilder.AuthorizationServiceUrl}api/";
                AuditLogAddress = $"{_urlBuilder.AuditLogServiceUrl}";
                ChatOrchestratorAddress = $"{_urlBuilder.ChatOrchestratorServiceUrl}orchestrator-api";
            }
        }

        /// <summary>
        /// Cluster keys. Each route's ClusterId must equal one of these values, and a cluster with
        /// that key must be in the list from GetClusterDefinitions.
        /// </summary>
        public static class Clusters
        {
            public const string BlazorUICluster = "blazorui-cluster";
            public const string WebFormUICluster = "webformui-cluster";
            public const string MetadataCluster = "metaData-cluster";
            public const string EntityCheckCluster = "entityCheck-cluster";
            public const string EntityPersistenceCluster = "entityPersistence-cluster";
            public const string LogServiceCluster = "logService-cluster";
            public const string DataServiceCluster = "dataService-cluster";
            public const string OAuthBffCluster = "oauthBff-cluster";
            public const string IntegrationDesignCluster = "integration-cluster";
            public const string AuthCluster = "auth-cluster";
            public const string AuditLogCluster = "auditLog-cluster";
            public const string WhatsNewCluster = "whatsNew-cluster";
            public const string ChatOrchestratorCluster = "chatOrchestrator-cluster";
        }

        /// <summary>
        /// Route match templates in which {**remainder} captures the rest of the path.
        /// GetRouteDefinitions derives each strip prefix by removing /{**remainder}, so
        /// /metadata/{**remainder} gives /metadata. BlazorUIPath has no such suffix, so its route
        /// sets an empty prefix.
        /// </summary>
        public static class Paths
        {
            public const string BlazorUIPath = "{**catch-all}";
            public const string WebFormUIPath = "/IMan/{**remainder}";
            public const string WebFormUIScriptPath = "/Pelrobex.IManWeb/{**remainder}";
            public const string MetadataPath = "/metadata/{**remainder}";
            public const string EntityCheckPath = "/entitycheck/{**remainder}";
            public const string EntityPersistencePath = "/entityPersistence/{**remainder}";
            public const string LogServicePath = "/logService/{**remainder}";
            public const string DataServicePath = "/dataService/{**remainder}";
            public const string OAuthBffPath = "/oauthBff/{**remainder}";
            public const string IntegrationDesignPath = "/integration/{**remainder}";
            public const string AuthPath = "/manage/{**remainder}";
            public const string AuditLogPath = "/auditLog/{**remainder}";
            public const string WhatsNewPath = "/whatsnew/{**remainder}";
            public const string ChatOrchestratorPath = "/chat-api/{**remainder}";
        }
        /// <summary>
        /// Policy names that routes refer to. The CORS name goes on most routes, and the
        /// authorization name goes on routes only in Production.
        /// </summary>
        public static class Policies
        {
            public const string CorsPolicy = "customPolicy";
            public const string AuthorizationPolicy = "CookieAuthenticationPolicy";
        }

        public static class Routes
        {
            public const string BlazorUIRoute = "blazorui-route";
            public const string WebFormUIRoute = "webformui-route";
            public const string WebFormUIScriptRoute = "webformScriptui-route";
            public const string MetadataRoute = "metadata-route";
            public const string EntityCheckRoute = "entityCheck-route";
            public const string EntityPersistenceRoute = "entityPersistence-route";
            public const string LogServiceRoute = "logService-route";
            public const string DataServiceRoute = "dataService-route";
            public const string OAuthBffRoute = "oauthBff-route";
            public const string IntegrationDesignRoute = "integration-route";
            public const string AuthRoute = "auth-route";
            public const string AuditLogRoute = "auditLog-route";
            public const string WhatsNewRoute = "whatsNew-route";
            public const string ChatOrchestratorRoute = "chatOrchestrator-route";
        }

        public static class Transforms
        {
            public const string PathRemovePrefix = "PathRemovePrefix";
        }

        public YarpReverseProxySettings(IHostingCertificateServiceFactory certificateServiceFactory)
        {
            _certificateServiceFactory = certificateServiceFactory;
        }

        /// <summary>
        /// Builds the route list in a fixed order: twelve base routes, then the chat route if
        /// enabled, then the Blazor catch-all outside Production. Example: with Chat__Enabled=true
        /// and ASPNETCORE_ENVIRONMENT=Production the result has 13 routes, and all but WhatsNew
        /// carry the cookie authorization policy.
        /// </summary>
        public static List<RouteDefinition> GetRouteDefinitions()
        {
            // In production the Blazor catch-all route is not registered.
            var environment = System.Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT");
            // Only a case-insensitive match of Production counts. An unset variable, Development
            // or Staging all take the non-production branches.
            bool isProduction = IsProduction(environment);

            // Every route here except the web-form script route carries the CORS policy. Both
            // web-form routes target WebFormUICluster, and each strips its own prefix.
            var routes = new List<RouteDefinition>
            {
                new RouteDefinition { RouteKey = Routes.WebFormUIRoute, ClusterId = Clusters.WebFormUICluster, CorsPolicy = Policies.CorsPolicy, Path = Paths.WebFormUIPath, PathRemovePrefix = Paths.WebFormUIPath.Replace("/{**remainder}", "")},
                new RouteDefinition { RouteKey = Routes.WebFormUIScriptRoute, ClusterId = Clusters.WebFormUICluster, Path = Paths.WebFormUIScriptPath, PathRemovePrefix = Paths.WebFormUIScriptPath.Replace("/{**remainder}", "") },
                new RouteDefinition { RouteKey = Routes.MetadataRoute, ClusterId = Clusters.MetadataCluster, CorsPolicy = Policies.CorsPolicy, Path = Paths.MetadataPath, PathRemovePrefix = Paths.MetadataPath.Replace("/{**remainder}", "") },
                new RouteDefinition { RouteKey = Routes.EntityCheckRoute, ClusterId = Clusters.EntityCheckCluster, CorsPolicy = Policies.CorsPolicy, Path = Paths.EntityCheckPath, PathRemovePrefix = Paths.EntityCheckPath.Replace("/{**remainder}", "") },
                new RouteDefinition { RouteKey = Routes.EntityPersistenceRoute, ClusterId = Clusters.EntityPersistenceCluster, CorsPolicy = Policies.CorsPolicy, Path = Paths.EntityPersistencePath, PathRemovePrefix = Paths.EntityPersistencePath.Replace("/{**remainder}", "") },
                new RouteDefinition { RouteKey = Routes.LogServiceRoute, ClusterId = Clusters.LogServiceCluster, CorsPolicy = Policies.CorsPolicy, Path = Paths.LogServicePath, PathRemovePrefix = Paths.LogServicePath.Replace("/{**remainder}", "") },
                new RouteDefinition { RouteKey = Routes.DataServiceRoute, ClusterId = Clusters.DataServiceCluster, CorsPolicy = Policies.CorsPolicy, Path = Paths.DataServicePath, PathRemovePrefix = Paths.DataServicePath.Replace("/{**remainder}", "") },
                new RouteDefinition { RouteKey = Routes.OAuthBffRoute, ClusterId = Clusters.OAuthBffCluster, CorsPolicy = Policies.CorsPolicy, Path = Paths.OAuthBffPath, PathRemovePrefix = Paths.OAuthBffPath.Replace("/{**remainder}", "")},
                new RouteDefinition { RouteKey = Routes.IntegrationDesignRoute, ClusterId = Clusters.IntegrationDesignCluster, CorsPolicy = Policies.CorsPolicy, Path = Paths.IntegrationDesignPath, PathRemovePrefix = Paths.IntegrationDesignPath.Replace("/{**remainder}", "") },
                new RouteDefinition { RouteKey = Routes.AuthRoute, ClusterId = Clusters.AuthCluster, CorsPolicy = Policies.CorsPolicy, Path = Paths.AuthPath, PathRemovePrefix = Paths.AuthPath.Replace("/{**remainder}", "") },
                new RouteDefinition { RouteKey = Routes.AuditLogRoute, ClusterId = Clusters.AuditLogCluster, CorsPolicy = Policies.CorsPolicy, Path = Paths.AuditLogPath, PathRemovePrefix = Paths.AuditLogPath.Replace("/{**remainder}", "") },
                new RouteDefinition { RouteKey = Routes.WhatsNewRoute, ClusterId = Clusters.WhatsNewCluster, CorsPolicy = Policies.CorsPolicy, Path = Paths.WhatsNewPath, PathRemovePrefix = Paths.WhatsNewPath.Replace("/{**remainder}", "") },
            };

            // The chat route is added only when Chat__Enabled parses to true;
            // GetClusterDefinitions adds the matching cluster under the same check.
            if (ChatFeatureFlag.IsEnabled())
            {
                routes.Add(new RouteDefinition
                {
                    RouteKey = Routes.ChatOrchestratorRoute,
                    ClusterId = Clusters.ChatOrchestratorCluster,
                    CorsPolicy = Policies.CorsPolicy,
                    Path = Paths.ChatOrchestratorPath,
                    PathRemovePrefix = Paths.ChatOrchestratorPath.Replace("/{**remainder}", ""),
                });
            }

            if (!isProduction)
            {
                // The catch-all route has no CORS or authorization policy and strips nothing; it
                // exists only outside Production.
                routes.Add(new RouteDefinition { RouteKey = Routes.BlazorUIRoute, ClusterId = Clusters.BlazorUICluster, Path = Paths.BlazorUIPath, PathRemovePrefix = "" });
            }

            if (isProduction)
            {
                foreach (var route in routes)
                {
                    // Leaves WhatsNew anonymous. The Blazor key check matches nothing here,
                    // because that route is added only outside Production. Outside Production no
                    // route gets an authorization policy.
                    if (route.RouteKey != Routes.BlazorUIRoute && route.RouteKey != Routes.WhatsNewRoute)
                    {
                        route.AuthorizationPolicy = Policies.AuthorizationPolicy;
                    }
                }
            }

            return routes;
        }

        /// <summary>
        /// Builds the clusters that GetRouteDefinitions points at. There are eleven base clusters,
        /// one fewer than the base routes, because both web-form routes share one cluster. Chat is
        /// added if enabled and Blazor outside Production, and each cluster has the single
        /// destination key destination1.
        /// </summary>
        public List<ClusterDefinition> GetClusterDefinitions()
        {
            var environment = System.Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT");
            bool isProduction = IsProduction(environment);

            // Each entry creates its own Addresses, so the certificate is loaded once per entry,
            // ten times in this list. A load failure propagates, and no list is returned.
            var clusters = new List<ClusterDefinition>
            {
                new ClusterDefinition { ClusterKey = Clusters.WebFormUICluster, DestinationKey = "destination1", Address = new Addresses(_certificateServiceFactory).WebFormUIAddress },
                new ClusterDefinition { ClusterKey = Clusters.MetadataCluster, DestinationKey = "destination1", Address = new Addresses(_certificateServiceFactory).MetadataAddress },
                new ClusterDefinition { ClusterKey = Clusters.EntityCheckCluster, DestinationKey = "destination1", Address = new Addresses(_certificateServiceFactory).EntityCheckAddress },
                new ClusterDefinition { ClusterKey = Clusters.EntityPersistenceCluster, DestinationKey = "destination1", Address = new Addresses(_certificateServiceFactory).EntityPersistenceAddress },
                new ClusterDefinition { ClusterKey = Clusters.LogServiceCluster, DestinationKey = "destination1", Address = new Addresses(_certificateServiceFactory).LogServiceAddress },
                new ClusterDefinition { ClusterKey = Clusters.DataServiceCluster, DestinationKey = "destination1", Address = new Addresses(_certificateServiceFactory).DataServiceAddress },
                new ClusterDefinition { ClusterKey = Clusters.OAuthBffCluster, DestinationKey = "destination1", Address = new Addresses(_certificateServiceFactory).OAuthBffAddress },
                new ClusterDefinition { ClusterKey = Clusters.IntegrationDesignCluster, DestinationKey = "destination1", Address = new Addresses(_certificateServiceFactory).IntegrationDesignAddress },
                new ClusterDefinition { ClusterKey = Clusters.AuthCluster, DestinationKey = "destination1", Address = new Addresses(_certificateServiceFactory).AuthAddress },
                new ClusterDefinition { ClusterKey = Clusters.AuditLogCluster, DestinationKey = "destination1", Address = new Addresses(_certificateServiceFactory).AuditLogAddress },
                new ClusterDefinition { ClusterKey = Clusters.WhatsNewCluster, DestinationKey = "destination1", Address = Addresses.WhatsNewAddress },
            };

            // Uses the same flag check as the route list, so the chat route and its cluster are
            // either both present or both absent.
            if (ChatFeatureFlag.IsEnabled())
            {
                clusters.Add(new ClusterDefinition
                {
                    ClusterKey = Clusters.ChatOrchestratorCluster,
                    DestinationKey = "destination1",
                    Address = new Addresses(_certificateServiceFactory).ChatOrchestratorAddress
                });
            }

            if (!isProduction)
            {
                // Uses the static local address, so this entry needs no certificate load.
                clusters.Add(new ClusterDefinition { ClusterKey = Clusters.BlazorUICluster, DestinationKey = "destination1", Address = Addresses.BlazorUIAddress });
            }

            return clusters;
        }

        /// <summary>
        /// Ordinal, case-insensitive comparison; null compares unequal, so a missing variable means
        /// not Production.
        /// </summary>
        private static bool IsProduction(string environment)
            => string.Equals(environment, "Production", System.StringComparison.OrdinalIgnoreCase);
    }
}
