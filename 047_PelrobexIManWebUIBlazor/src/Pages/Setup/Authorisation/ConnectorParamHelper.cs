/*
 * Replaces percent-prefixed tokens in a connector's authorisation parameter values with that
 * connector's user id, password, company and connection-string values.
 * GetTranslatedAdditionalParameters runs each parameter that has an id through TranslateParameter.
 * TranslateParameter does the fixed replacements and hands off to TranslateConnectString only when
 * a connection-string token remains and the connector has a connection string.
 * TranslateConnectString substitutes parsed key/value tokens, or the whole raw string if parsing
 * fails.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Connectors;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation
{
    public static partial class ConnectorParamHelper
    {
        // Magic escapes and parameters
        const string LEADING_PFX = "%";
        public const string USERNAME_PARAM = LEADING_PFX + "USERNAME";
        public const string PASSWORD_PARAM = LEADING_PFX + "PASSWORD";
        public const string COMPANY_PARAM = LEADING_PFX + "COID";
        public const string CONNECT_STR_PFX_PARAM = LEADING_PFX + "CONSTR";

        public static Dictionary<string, string> GetTranslatedAdditionalParameters(ConnectorAuthorise connectorAuthorise, SystemConnectorDTO connector)
        {
            var result = new Dictionary<string, string>();

            // A null authorise object or parameter list gives an empty dictionary, not null.
            if (connectorAuthorise?.AdditionalParameters == null)
            {
                return result;
            }

            foreach (var param in connectorAuthorise.AdditionalParameters)
            {
                // Parameters with a null or empty id are dropped. A repeated id overwrites, so the
                // last one wins.
                if (!string.IsNullOrEmpty(param.Id))
                {
                    var translated = TranslateParameter(connector, param.Value);
                    result[param.Id] = translated;
                }
            }

            return result;
        }

        /// <summary>
        /// The user, password and company tokens replaced by the connector's values, then the connection-string
        /// tokens; an empty value gives an empty string.
        /// </summary>
        public static string TranslateParameter(SystemConnectorDTO connector, string parameterisedValue)
        {
            if (string.IsNullOrEmpty(parameterisedValue))
            {
                return string.Empty;
            }

            // The connector is dereferenced here, so it must not be null. The model's constructor
            // avoids this by keeping the raw value when it has no connector.
            string result = parameterisedValue
                .Replace(USERNAME_PARAM, connector.UserId)
                .Replace(PASSWORD_PARAM, connector.Password)
                .Replace(COMPANY_PARAM, connector.Company);
            if (result.Contains(CONNECT_STR_PFX_PARAM) && !string.IsNullOrEmpty(connector.ConnectionString))
            {
                result = TranslateConnectString(connector, result);
            }
            return result;
        }

        /// <summary>
        /// Translate parameters from the connector into their connection string values
        /// </summary>
        private static string TranslateConnectString(SystemConnectorDTO connector, string result)
        {
            string connectString = connector.ConnectionString;

            try
            {
                Dictionary<string, string> argumentTokens = ConnectionStringParser.ParseStringIntoTokens(connectString);
                // If key pairs then we use the tokens arguments during the call.
                result = result.Replace(CONNECT_STR_PFX_PARAM + ".", LEADING_PFX);

                foreach (var token in argumentTokens.Keys)
                {
                    result = result.Replace(LEADING_PFX + token, argumentTokens[token]);
                }

                // Any bare "%CONSTR" with no key after it is left as a lone "%".
                result = result.Replace(CONNECT_STR_PFX_PARAM, LEADING_PFX);
                return result;
            }
            catch (FormatException)
            {
                // An unparsable connection string replaces every "%CONSTR" whole. For example,
                // "%CONSTR.Server" becomes the raw string followed by ".Server".
                return result.Replace(CONNECT_STR_PFX_PARAM, connectString);
            }
        }
    }
}
