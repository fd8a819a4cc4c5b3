/*
 * Pulls a single value out of a JSON OAuth token response by path, and OAuthHelper uses it to read
 * the token, refresh token, expiry and error values. GetTokenValue resolves the path through
 * GetNode, which turns any parse failure into an OAuthResponseException. A path that finds
 * nothing, or finds a token that is not a property, fails the same way. Both failure routes first
 * write the raw response to the error trace with a fixed prefix.
 */
using System;
using System.Linq;

using RealUtll = Pelrobex.Utils;
using GlobalResources = Pelrobex.Resources;

using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;

using Newtonsoft.Json.Linq;

namespace Pelrobex.Data.Transform.OAuth2
{
    /// <summary>
    /// Uses a json path to grab a token, refresh token and expiry from a JSON response.
    /// </summary>
    internal class JSONOAuthResponse : IOAuthResponse
    {
        private const string ERRORS_PREFIX = "OAuth Erroneous Response - ";

        public string GetTokenValue(string response, string path)
        {
            var node = GetNode(response, path);

            if (node == null)
                WriteToLog(response);

            // Reached only after the response has been logged, so a missing node leaves both a
            // trace entry and an exception naming the path.
            ExceptionExtensions.Check<OAuthResponseException>(node != null, string.Format(TransformRsrc.PATH_NOT_FOUND, path));

            // A property whose value comes back null yields an empty string rather than null.
            return JSONHelper.ValueFromProperty(node)?.ToString() ?? string.Empty;
        }
        private JProperty GetNode(string response, string path)
        {
            try
            {
                // The cast means a path that hits an array element or a bare value gives null,
                // which the caller reports as path not found.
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
            TraceUtility.WriteToTrace(GlobalResources.GlobalResources.AUD_LOG_ERRORS_FILE_NAME, ERRORS_PREFIX + message);
        }
    }
}
