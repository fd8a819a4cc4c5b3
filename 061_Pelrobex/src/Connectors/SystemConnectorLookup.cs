/*
 * Loads one stored system connector by id and copies it into a DTO. The password, connection
 * string, options and both tokens are decrypted on the way, and the other fields are copied as
 * they are.
 */
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// Reads a system connector by id through the current session, for the callers that have no mediator.
    /// Secrets and options are stored encrypted and are decrypted here.
    /// </summary>
    public static class SystemConnectorLookup
    {
        public static SystemConnectorDTO Get(string systemId)
        {
            // The result is used with no null check, so the id must name a connector that exists.
            SystemConnector connector = HibernateQuery.Retrieve<SystemConnector>(SessionBuilderFactory.CurrentBuilder, (object)systemId, true);
            // Options is decrypted only when it has text, so a null or empty value passes through
            // as it is. The password, connection string and both tokens are always passed to
            // DecryptString, with the same empty second argument.
            return new SystemConnectorDTO
            {
                SystemId = connector.Id,
                Description = connector.Descrption,
                UserId = connector.UserId,
                Password = Encryption.DecryptString(connector.Password, string.Empty),
                Company = connector.CompanyId,
                ConnectionString = Encryption.DecryptString(connector.ConnectionString, string.Empty),
                Assembly = connector.CustomAssembly,
                SystemType = connector.ConnectorType,
                ConnectorVersion = connector.ConnectorVersion,
                Options = string.IsNullOrEmpty(connector.Options) ? connector.Options : Encryption.DecryptString(connector.Options, string.Empty),
                AuthToken = Encryption.DecryptString(connector.AuthToken, string.Empty),
                RefreshToken = Encryption.DecryptString(connector.RefreshToken, string.Empty),
                AuthorisationId = connector.AuthorisationId,
                Version = connector.Version
            };
        }
    }
}
