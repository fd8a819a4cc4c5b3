/*
 * Reads a token value out of a JSON OAuth response by locating the property at a given path.
 * GetTokenValue relies on GetNode, which parses through JSONParser and raises
 * OAuthResponseException on a parse failure. Both a parse failure and a missing property first
 * write the raw response, with an error prefix, to the error trace file using the injected
 * configuration services.
 */
using System;
using JetBrains.Annotations;
using Newtonsoft.Json.Linq;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Xml;

//https://tools.ietf.org/html/rfc6749
namespace Pelrobex.Data.Transform.Webservices.OAuth2
{
    internal class JSONOAuthResponse : IOAuthResponse
    {
        #region Fields

        private const string ERRORS_PREFIX = "OAuth Erroneous Response - ";

        private ConfigurationServices _configurationServices;

        #endregion

        #region Constructor

        public JSONOAuthResponse(ConfigurationServices configurationServices)
        {
            _configurationServices = configurationServices;
        }

        #endregion

        #region IOAuthResponse Members

        /// <summary>
        /// Returns null when the path does not name a JSON property, and an empty string when the
        /// property exists but its value converts to null, so callers can tell a missing value from
        /// an empty one.
        /// </summary>
        [CanBeNull]
        public string GetTokenValue(string response, string path)
        {
            var node = GetNode(response, path);

            if (node == null)
            {
                WriteToLog(response);

                return null;
            }

            return JSONHelper.ValueFromProperty(node)?.ToString() ?? string.Empty;
        }

        #endregion

        #region Private methods
        
        [CanBeNull]
        private JProperty GetNode(string response, string path)
        {
            try
            {
                // The "as" cast turns a matched token that is not a property into null rather than
                // an exception.
                return JSONParser.GetToken(response, path) as JProperty;
            }
            catch (Exception ex)
            {
                WriteToLog(response);

                throw new OAuthResponseException(string.Format(OAuthRsrc.OAUTH_RESPONSE_COULD_NOT_BE_PARSED, ResourceEnumConverter.ConvertToString(HttpContentType.eJSON), Environment.NewLine, ex.Message));
            }
        }

        private void WriteToLog(string message)
        {
            TraceUtility.WriteToTrace(GlobalResources.AUD_LOG_ERRORS_FILE_NAME, ERRORS_PREFIX + message, _configurationServices);
        }

        #endregion
    }
}
