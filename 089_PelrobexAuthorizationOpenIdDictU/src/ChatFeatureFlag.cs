namespace Pelrobex.Authorization.OpenIdDict.Utils
{
    /// <summary>
    /// Gates the chat orchestrator route + cluster in the YARP reverse proxy.
    /// </summary>
    public static class ChatFeatureFlag
    {
        /// <summary>
        /// The two names address the same setting. The double underscore is the
        /// environment-variable form of the colon-separated configuration key, and only the
        /// environment variable is read here.
        /// </summary>
        public const string ENVIRONMENT_VARIABLE = "Chat__Enabled";
        public const string CONFIGURATION_KEY = "Chat:Enabled";

        /// <summary>
        /// Returns true only when the raw value parses to bool.True (case-
        /// insensitive). Anything else — including null, empty, "0",
        /// "false", "FALSE", "1", "yes" — is treated as disabled.
        /// </summary>
        public static bool IsEnabled()
        {
            var raw = System.Environment.GetEnvironmentVariable(ENVIRONMENT_VARIABLE);
            return ParseEnabled(raw);
        }

        public static bool ParseEnabled(string rawValue)
        {
            // TryParse accepts only "true" or "false", ignoring case and surrounding white space.
            // A failed parse leaves enabled false, so a malformed value disables chat.
            return bool.TryParse(rawValue, out var enabled) && enabled;
        }
    }
}
