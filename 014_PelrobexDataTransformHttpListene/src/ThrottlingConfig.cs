/*
 * Builds WebApiThrottle policies from the licence and the configured endpoints and installs a
 * single CustomThrottlingHandler in the Web API message pipeline. Register adds the handler once
 * and does nothing if one is already present. Refresh requires that handler and swaps in a policy
 * regenerated from new endpoint data. Without the Web API licence every client gets one flat
 * per-second limit; otherwise limits come per route and per enabled web user token.
 */
namespace Pelrobex.Data.Transform.HttpListener
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Web.Http;
    using Data.Model.HttpListenerEndpoints;
    using Data.Model.WebUsers;
    using Resources;
    using Handlers;
    using Interfaces;
    using IOC;
    using Loggers;
    using Utils.Services;
    using WebApiThrottle;
    using System;
    using Tenancy.Model;
    using Microsoft.Extensions.DependencyInjection;
    using Autofac.Extensions.DependencyInjection;
    using Autofac.Integration.Owin;

    public static class ThrottlingConfig
    {
        private const int UNLICENSED_THROTTLE_RATE_PER_SECOND = 2;
        public static void Register(HttpConfiguration configuration, IHttpListenerEndpointService listenerService, ILicenseService licenseService, ConfigurationServices configurationServices)
        {
            // Keeps a second call from adding a duplicate handler.
            if (HasRegisteredThrottlingHandler(configuration))
                return;

            var policyRepository = new PolicyCacheRepository();
            var policy = GeneratePolicy(listenerService.Endpoints, licenseService);

            var throttleHandler = new CustomThrottlingHandler(
                policy, policyRepository, new CacheRepository(), new HttpListenerLogger(configurationServices));

            configuration.MessageHandlers.Add(throttleHandler);
        }

        public static void Refresh(HttpConfiguration configuration, IReadOnlyDictionary<string, HttpListenerEndpointDto> endpoints, ILicenseService licenseService)
        {
            // Refresh only updates the stored policy, so it has nothing to act on until Register
            // has added the handler.
            if (!HasRegisteredThrottlingHandler(configuration))
                throw new System.InvalidOperationException("ThrottlingConfig is not registered.");

            var policyRepository = new PolicyCacheRepository();
            var policy = GeneratePolicy(endpoints, licenseService);

            ThrottleManager.UpdatePolicy(policy, policyRepository);
        }

        private static ThrottlePolicy GeneratePolicy(IReadOnlyDictionary<string, HttpListenerEndpointDto> endpoints, ILicenseService licenseService) 
        {
            if (!licenseService.HasWebAPI)
            {
                // Without the Web API licence, endpoint data is ignored and only a rate of 2
                // requests per second applies.
                return new ThrottlePolicy(
                    perSecond: UNLICENSED_THROTTLE_RATE_PER_SECOND, 
                    perMinute: null, 
                    perHour: null,
                    perDay: null,
                    perWeek: null);
            }

            var localEndPoints = new Dictionary<string, RateLimits>();
            var localWebUser = new Dictionary<string, RateLimits>();

            foreach (var endpoint in endpoints)
            {
                // Routes must be unique among endpoint-throttled endpoints, or Add throws, and
                // each of those endpoints must have a per-second value set.
                if (endpoint.Value.HttpThrottleType == HttpThrottle.EndPoint)
                    localEndPoints.Add(endpoint.Value.Route, new RateLimits
                    {
                        PerSecond = endpoint.Value.RequestPerSecond.Value
                    });                    

                // Users set to Inherited, or disabled, get no client rule of their own.
                foreach (var user in endpoint.Value.WebUsers)
                    if (user.HttpThrottleType != HttpThrottle.Inherited && user.IsEnabled)
                        {
                            // Keys are upper-cased so tokens differing only in letter case share
                            // one rule. A token listed on two endpoints at 5 and 10 per second
                            // ends up with 10, the larger limit.
                            var userKey = user.UserToken.ToString().ToUpperInvariant();
                            if (localWebUser.ContainsKey(userKey))
                                localWebUser[userKey] = new RateLimits { PerSecond = Math.Max(localWebUser[userKey].PerSecond, user.RequestPerSecond.Value )};
                            else
                                localWebUser.Add(userKey, new RateLimits { PerSecond = user.RequestPerSecond.Value });
                    }
            }

            // Each kind of throttling is switched on only when at least one rule of that kind was
            // built.
            return new ThrottlePolicy
            {
                EndpointThrottling = localEndPoints.Any(),
                ClientThrottling = localWebUser.Any(),
                EndpointRules = localEndPoints,
                ClientRules = localWebUser
            };
        }
        /// <summary>
        /// Matches the exact handler type, so a subclass of CustomThrottlingHandler would not count
        /// as registered.
        /// </summary>
        private static bool HasRegisteredThrottlingHandler(HttpConfiguration configuration) => configuration.MessageHandlers.Any(h => h.GetType() == typeof(CustomThrottlingHandler));
    }
}
