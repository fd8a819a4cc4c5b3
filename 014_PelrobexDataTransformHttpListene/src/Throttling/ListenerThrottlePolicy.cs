namespace Pelrobex.Data.Transform.HttpListener.Throttling
{
    /// <summary>
    /// Immutable snapshot of the throttling rules.
    /// </summary>
    public class ListenerThrottlePolicy
    {
        private const string KEY_SEPARATOR = "_";
        private const string PERIOD_SECOND = "Second";

        private readonly IReadOnlyDictionary<string, int> _endpointRules;
        private readonly IReadOnlyDictionary<string, int> _clientRules;
        private readonly int _globalRatePerSecond;

        /// <summary>
        /// Keys are used exactly as given. Endpoint keys are matched as substrings without regard
        /// to case, and client keys must already be uppercased by the caller.
        /// </summary>
        public ListenerThrottlePolicy(IReadOnlyDictionary<string, int> endpointRules, IReadOnlyDictionary<string, int> clientRules)
        {
            _endpointRules = endpointRules;
            _clientRules = clientRules;
        }

        /// <summary>
        /// With no rules at all, only the global rate applies, so every request falls under that
        /// one rate.
        /// </summary>
        private ListenerThrottlePolicy(int globalRatePerSecond)
        {
            _endpointRules = new Dictionary<string, int>();
            _clientRules = new Dictionary<string, int>();
            _globalRatePerSecond = globalRatePerSecond;
        }

        /// <summary>Fallback policy applied when the licence carries no valid WebAPI, so the endpoint stays throttled instead of wide open.</summary>
        public static ListenerThrottlePolicy Unlicensed(int ratePerSecond)
        {
            return new ListenerThrottlePolicy(ratePerSecond);
        }

        /// <summary>True when at least one listener endpoint opts into throttling.</summary>
        public bool EndpointThrottling => _endpointRules.Count > 0;

        /// <summary>True when at least one web user opts into throttling.</summary>
        public bool ClientThrottling => _clientRules.Count > 0;

        /// <summary>True when any rule or the global fallback rate is in force.</summary>
        public bool Enabled => _globalRatePerSecond > 0 || EndpointThrottling || ClientThrottling;

        /// <summary>
        /// Resolves the rate limit for the client and endpoint of a request. A client rule takes
        /// precedence over an endpoint rule; both take precedence over the global fallback rate.
        /// </summary>
        public int ResolveLimit(string clientKey, string endpointTemplate)
        {
            // Zero unless the policy is the unlicensed one, so a request that matches no rule
            // resolves to 0, which means unthrottled.
            var limit = _globalRatePerSecond;

            if (EndpointThrottling && endpointTemplate != null)
            {
                // Every rule template contained in the request's endpoint template matches; the lowest rate among them wins.
                var found = false;
                var matched = 0;

                foreach (var rule in _endpointRules)
                {
                    if (endpointTemplate.IndexOf(rule.Key, StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // For example, rules "orders" = 10 and "orders/items" = 4 both match
                        // "api/orders/items", and the result is 4.
                        matched = found ? Math.Min(matched, rule.Value) : rule.Value;
                        found = true;
                    }
                }

                if (found && matched > 0)
                {
                    limit = matched;
                }
            }

            // The lookup is case sensitive, so a client key must be uppercased the same way as the
            // rule keys to match.
            if (ClientThrottling && clientKey != null && _clientRules.TryGetValue(clientKey, out var clientLimit) && clientLimit > 0)
            {
                limit = clientLimit;
            }

            return limit;
        }

        /// <summary>
        /// Composes the counter key for this period from whichever limit types are enabled.
        /// </summary>
        public string ComposeCounterKey(string clientKey, string endpointTemplate)
        {
            // The key includes only the parts that are enabled. If only client rules exist, one
            // client shares a single counter across all endpoints; the unlicensed policy ends up
            // with just "Second", a single counter for the whole process.
            var components = new List<string>();

            if (ClientThrottling)
            {
                // Can add "ANONYMOUS" or an empty endpoint template, so all such requests share
                // one counter.
                components.Add(clientKey);
            }

            if (EndpointThrottling)
            {
                components.Add(endpointTemplate);
            }

            components.Add(PERIOD_SECOND);

            return string.Join(KEY_SEPARATOR, components);
        }
    }
}
