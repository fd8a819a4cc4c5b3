/*
 * Expands placeholder tokens in a string with values from a system connector: user id, decrypted
 * password, company id and pieces of the decrypted connection string. The simple tokens are
 * replaced first. Connection-string tokens are resolved afterwards, and only when the string still
 * contains %CONSTR and the connector has a connection string.
 */
using System;
using Pelrobex.Data.Repository.SystemConnection;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Connectors
{
    public class ConnectorParamHelper
    {
        private const string LEADING_PFX = "%";
        public const string USERNAME_PARAM = "%USERNAME";
        public const string PASSWORD_PARAM = "%PASSWORD";
        public const string COMPANY_PARAM = "%COID";
        public const string CONNECT_STR_PFX_PARAM = "%CONSTR";

        public static string TranslateParamater(SystemConnector connector, string parameterisedValue)
        {
            if (string.IsNullOrEmpty(parameterisedValue))
            {
                return string.Empty;
            }

            string result = parameterisedValue;
            // A null UserId or CompanyId removes its token, because string.Replace treats a null
            // replacement as empty.
            result = result.Replace(USERNAME_PARAM, connector.UserId);
            result = result.Replace(PASSWORD_PARAM, Encryption.DecryptString(connector.Password, string.Empty));
            result = result.Replace(COMPANY_PARAM, connector.CompanyId);

            if (result.Contains(CONNECT_STR_PFX_PARAM) &&
                !string.IsNullOrEmpty(connector.ConnectionString))
            {
                result = TranslateConnectString(connector, result);
            }

            return result;
        }

        private static string TranslateConnectString(SystemConnector connectorEntity, string result)
        {
            string connectString = Encryption.DecryptString(connectorEntity.ConnectionString, string.Empty);
            try
            {
                var tokens = ConnectionStringParser.ParseStringIntoTokens(connectString);
                // Parsed keys are matched after "%CONSTR." becomes "%". With a key Server valued
                // abc, "%CONSTR.Server" becomes "%Server" and then "abc".
                result = result.Replace($"{CONNECT_STR_PFX_PARAM}.", LEADING_PFX);
                foreach (string key in tokens.Keys)
                {
                    result = result.Replace(LEADING_PFX + key, tokens[key]);
                }
                result = result.Replace(CONNECT_STR_PFX_PARAM, LEADING_PFX);
                return result;
            }
            catch (FormatException)
            {
                // The parser threw before any replacement was made, so each %CONSTR, dotted or
                // not, takes the whole decrypted connection string.
                return result.Replace(CONNECT_STR_PFX_PARAM, connectString);
            }
        }
    }
}
