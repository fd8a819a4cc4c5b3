using Pelrobex.Data.Transform.HttpListener.Interfaces;
using Pelrobex.Data.Transform.HttpListener.Services;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.Resources;

namespace Pelrobex.Data.Transform.HttpListener.Throttling
{
    /// <summary>Process wide, read only view over the configured throttling rules.</summary>
    public interface IThrottlePolicyProvider
    {
        ListenerThrottlePolicy Current { get; }

        void Rebuild();
    }

    /// <summary>
    /// Process wide, read only view over the throttling rules configured on listener endpoints and web
    /// users. The policy is immutable, so readers never lock and a rebuild simply swaps in a new snapshot.
    /// </summary>
    public class ThrottlePolicyProvider : IThrottlePolicyProvider
    {
        /// <summary>
        /// Flat per second limit applied when the licence carries no valid WebAPI.
        /// </summary>
        private const int UNLICENSED_THROTTLE_RATE_PER_SECOND = 2;

        private static readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        private readonly IHttpListenerEndpointService _listenerService;
        private readonly ILicenseService _licenseService;

        /* Swapped atomically on rebuild, so a request in flight keeps reading the policy it started
           with instead of observing a half generated mix of old and new rules. */
        private volatile ListenerThrottlePolicy _current;

        public ThrottlePolicyProvider(IHttpListenerEndpointService listenerService, ILicenseService licenseService)
        {
            _listenerService = listenerService;
            _licenseService = licenseService;
            // Built in the constructor, so the policy is never null even before any rebuild runs.
            _current = Generate();
        }

        /// <summary>The latest policy snapshot.</summary>
        public ListenerThrottlePolicy Current => _current;

        /// <summary>
        /// Regenerates the policy as a whole new immutable snapshot, so throttling can be enabled or
        /// disabled at runtime with no restart.
        /// </summary>
        public void Rebuild()
        {
            _current = Generate();
        }

        private ListenerThrottlePolicy Generate()
        {
            /* Without a valid licence the WebAPI is unlicensed, so the endpoint stays throttled at the flat
               unlicensed rate instead of being opened up. */
            if (!_licenseService.HasWebAPI)
            {
                return ListenerThrottlePolicy.Unlicensed(UNLICENSED_THROTTLE_RATE_PER_SECOND);
            }

            /* Endpoint templates are matched as substrings of the request's template; client tokens are
               the user token uppercased. */
            var endpointRules = new Dictionary<string, int>();
            var clientRules = new Dictionary<string, int>();

            /* Endpoint and web user limits are read and registered independently. */
            foreach (var endpoint in _listenerService.Endpoints)
            {
                // An endpoint opts in only with PerEndpoint; any other value adds no endpoint
                // rule.
                if (endpoint.Value.HttpThrottleType == HttpThrottle.eLeakyBucket)
                {
                    AddRule(endpointRules, endpoint.Value.Route, endpoint.Value.RequestPerSecond, $"endpoint [{endpoint.Value.HttpListenerEndpointId}]");
                }

                // A null list of web users is treated as empty. The same user under several
                // endpoints produces duplicate keys, and the first one wins.
                foreach (var webUser in endpoint.Value.WebUsers ?? new List<Data.Model.WebUsers.WebUserDto>())
                {
                    if (webUser.HttpThrottleType != HttpThrottle.eNone && webUser.IsEnabled)
                    {
                        // A token that is null or empty is logged and skipped by AddRule.
                        AddRule(clientRules, webUser.UserToken?.ToUpperInvariant(), webUser.RequestPerSecond, $"web user [{webUser.WebUserId}]");
                    }
                }
            }

            return new ListenerThrottlePolicy(endpointRules, clientRules);
        }

        private static void AddRule(Dictionary<string, int> rules, string key, int? requestPerSecond, string source)
        {
            /* A rule with throttling enabled and no usable rate is skipped rather than silently
               installing an unlimited ceiling. */
            if (string.IsNullOrEmpty(key) || requestPerSecond is not > 0)
            {
                _logger.Warn($"Throttling is enabled on {source} but no usable rate is configured; the rule is skipped.");
                return;
            }

            /* The first rule for a key wins; a later duplicate is logged and ignored. */
            if(!rules.TryAdd(key, requestPerSecond.Value))
            {
                _logger.Warn($"A throttle rule for [{key}] already exists; the rate from {source} is ignored.");
            }
        }
    }
}
