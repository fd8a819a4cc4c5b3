/*
 * Process-wide tracing for the connector. Initialise reads the trace flag from the system's
 * connection string, and Write passes messages to the shared trace utility only while that flag is
 * on. The flag and the system are static, so the most recent differing system decides tracing for
 * all callers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.Salesforce
{
    public static class Trace
    {
        private static readonly object _lock = new object();
        private const string FILE_NAME = "Salesforce.txt";
        private const string MESSAGE_FORMAT = "{0}.{1}() [{2}] : [{3}]";
        static bool IsTracing;
        static SystemConnectorDTO _system;

        public static void Initialise(SystemConnectorDTO system)
        {
            // Re-parses only on first use or when the system id changes; a repeat call with the
            // same id keeps the cached flag even if its connection string differs.
            if (_system == null || _system.SystemId != system.SystemId)
            {
                _system = system;
                var tokens = ConnectionStringParser.ParseStringIntoTokens(system.ConnectionString);
                IsTracing = GetConfigSetting<bool>(tokens, SalesforceRsrc.CONNECT_STR_TRACE);
            }
        }

        /// <summary>
        /// Returns a string of the same length made of asterisks except at one randomly chosen
        /// position, which shows the real character; for "abcd" one possible result is "**c*".
        /// </summary>
        public static string ObfuscateSecret(string secret)
        {
            string obfuscated = string.Empty;
            string result = string.Empty;
            Random rnd = new Random();

            for(int i = 1; i <= secret.Length; i++)
            { 
                obfuscated += "*";
            }

            int makeReadableIdx = rnd.Next(secret.Length); 
            StringBuilder sb = new StringBuilder(obfuscated);
            sb[makeReadableIdx] = secret[makeReadableIdx];
            result = sb.ToString();
            return result;
        }

        public static void Write(string message)
        {
            if (IsTracing)
            {
                Pelrobex.Log.TraceUtility.WriteToTrace("salesforce.txt", message);
            }
        }

        private static T GetConfigSetting<T>(Dictionary<string, string> tokens, string setting)
        {
            // A missing key yields default(T), so tracing stays off when the setting is absent; a
            // value that fails conversion raises InvalidCastException naming the setting, its
            // value and the target type.
            if (!tokens.ContainsKey(setting)) return default(T);

            var tokenValue = tokens[setting];
            try
            {
                return Converter.ConvertTo<T>(tokenValue);
            }
            catch (Exception)
            {
                throw new InvalidCastException(string.Format(SalesforceRsrc.CONNECT_STR_INVALID_FORMAT, setting, tokenValue, typeof(T).Name));
            }
        }
    }
}
