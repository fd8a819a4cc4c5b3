/*
 * Converts POP server data between the stored EmailServer entity, the full PopDto and the reduced
 * PopEssenceDto. The password and the refresh and access tokens are stored encrypted. Mapping from
 * the entity decrypts them with DecryptString, and mapping to the entity encrypts them with
 * EncryptString. The essence form replaces the SPA, SSL and TLS flags with one Protocol value and
 * drops the token fields. Writes to the entity branch on ServerAuthenticationType: POPAuth keeps
 * host, port and flags and blanks the OAuth fields, while Office365 blanks host, port and flags
 * and keeps the OAuth fields.
 */
using System;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Data.Repository.Pop
{
    public static class PopServerMapper
    {
        /// <summary>
        /// Null strings from the entity become empty strings. The password is always passed to
        /// DecryptString, but each token is decrypted only when non-empty and otherwise comes out
        /// empty.
        /// </summary>
        public static PopDto Build(EmailServer popServer)
        {
            return new PopDto
                   {
                       Id = popServer.Id,
                       Description = popServer.Description,
                       Type = popServer.Type,
                       Host = popServer.Host ?? string.Empty,
                       Port = popServer.Port,
                       UserName = popServer.UserName ?? string.Empty,
                       Password = popServer.Password.DecryptString(string.Empty),
                       SPA = popServer.SPA,
                       SSL = popServer.SSL,
                       TLS = popServer.TLS,
                       ConnectTimeout = popServer.ConnectTimeout,
                       ReadTimeout = popServer.ReadTimeout,
                       ServerAuthenticationType = popServer.ServerAuthenticationType,
                       ClientId = popServer.ClientId ?? string.Empty,
                       AzureTenantId = popServer.AzureTenantId ?? string.Empty,
                       RefreshToken = !String.IsNullOrEmpty(popServer.RefreshToken) ? popServer.RefreshToken.DecryptString(string.Empty) : string.Empty,
                       AccessToken = !String.IsNullOrEmpty(popServer.AccessToken) ? popServer.AccessToken.DecryptString(string.Empty) : string.Empty,
                       TokenExpiry = popServer.TokenExpiry ?? string.Empty
                   };
        }

        public static PopDto BuildFromEssence(PopEssenceDto essence)
        {
            // SPA and SSL are always false, and TLS is true only for TLSPOP3. The tokens come out
            // null, not empty. A round trip through BuildToEssence and back therefore loses SPA,
            // SSL and all token values.
            return new PopDto
                   {
                       Id = essence.Id,
                       Description = essence.Description,
                       Type = essence.Type,
                       Host = essence.Host,
                       Port = essence.Port,
                       UserName = essence.UserName,
                       Password = essence.Password,
                       SPA = false,
                       SSL = false,
                       TLS = essence.Protocol == PopServerProtocol.TLSPOP3 ? true : false,
                       ConnectTimeout = essence.ConnectTimeout,
                       ReadTimeout = essence.ReadTimeout,
                       ServerAuthenticationType = essence.ServerAuthenticationType,
                       ClientId = essence.ClientId,
                       AzureTenantId = essence.AzureTenantId,
                       RefreshToken = null,
                       AccessToken = null,
                       TokenExpiry = null
                   };
        }

        /// <summary>
        /// Values are copied without null handling, so nulls in the DTO stay null. Protocol depends
        /// only on TLS: a DTO with SSL true and TLS false maps to POP3.
        /// </summary>
        public static PopEssenceDto BuildToEssence(PopDto dto)
        {
            return new PopEssenceDto
                   {
                       Id = dto.Id,
                       Description = dto.Description,
                       Type = dto.Type,
                       Host = dto.Host,
                       Port = dto.Port,
                       UserName = dto.UserName,
                       Password = dto.Password,
                       Protocol = dto.TLS == true ? PopServerProtocol.TLSPOP3 : PopServerProtocol.POP3,
                       ConnectTimeout = dto.ConnectTimeout,
                       ReadTimeout = dto.ReadTimeout,
                       ServerAuthenticationType = dto.ServerAuthenticationType,
                       ClientId = dto.ClientId,
                       AzureTenantId = dto.AzureTenantId
                   };
        }

        /// <summary>
        /// Matches Build(EmailServer) for the shared fields, with nulls turned into empty strings
        /// and the password decrypted. TLS alone chooses the Protocol.
        /// </summary>
        public static PopEssenceDto BuildToEssence(EmailServer popServer)
        {
            return new PopEssenceDto
                   {
                       Id = popServer.Id,
                       Description = popServer.Description,
                       Type = popServer.Type,
                       Host = popServer.Host ?? string.Empty,
                       Port = popServer.Port,
                       UserName = popServer.UserName ?? string.Empty,
                       Password = popServer.Password.DecryptString(string.Empty),
                       Protocol = popServer.TLS == true ? PopServerProtocol.TLSPOP3 : PopServerProtocol.POP3,
                       ConnectTimeout = popServer.ConnectTimeout,
                       ReadTimeout = popServer.ReadTimeout,
                       ServerAuthenticationType = popServer.ServerAuthenticationType,
                       ClientId = popServer.ClientId ?? string.Empty,
                       AzureTenantId = popServer.AzureTenantId ?? string.Empty
                   };
        }

        /// <summary>
        /// Creates a new entity. Any ServerAuthenticationType other than POPAuth or Office365
        /// throws NotSupportedException.
        /// </summary>
        public static EmailServer Build(PopDto popServer)
        {
            switch (popServer.ServerAuthenticationType)
            {
                case PopServerAuthType.POPAuth:
                    // Host is copied as-is, including null, while UserName falls back to empty. A
                    // null password is stored as an empty string, and any other value is
                    // encrypted. All OAuth fields are set empty.
                    return new EmailServer
                           {
                               Id = popServer.Id,
                               Description = popServer.Description,
                               Type = popServer.Type,
                               Host = popServer.Host,
                               Port = popServer.Port,
                               UserName = popServer.UserName ?? string.Empty,
                               Password = popServer.Password != null ? popServer.Password.EncryptString() : string.Empty,
                               SPA = popServer.SPA,
                               SSL = popServer.SSL,
                               TLS = popServer.TLS,
                               ConnectTimeout = popServer.ConnectTimeout,
                               ReadTimeout = popServer.ReadTimeout,
                               ServerAuthenticationType = popServer.ServerAuthenticationType,
                               ClientId = string.Empty,
                               AzureTenantId = string.Empty,
                               RefreshToken = string.Empty,
                               AccessToken = string.Empty,
                               TokenExpiry = string.Empty
                           };
                case PopServerAuthType.Office365:
                    // Office365 entities have no POP endpoint, so host is empty, port is 0 and
                    // SPA, SSL and TLS are false. Each token is encrypted only when non-empty and
                    // otherwise stored empty.
                    return new EmailServer
                           {
                               Id = popServer.Id,
                               Description = popServer.Description,
                               Type = popServer.Type,
                               Host = string.Empty,
                               Port = 0,
                               UserName = popServer.UserName ?? string.Empty,
                               Password = popServer.Password != null ? popServer.Password.EncryptString() : string.Empty,
                               SPA = false,
                               SSL = false,
                               TLS = false,
                               ConnectTimeout = popServer.ConnectTimeout,
                               ReadTimeout = popServer.ReadTimeout,
                               ServerAuthenticationType = popServer.ServerAuthenticationType,
                               ClientId = popServer.ClientId ?? string.Empty,
                               AzureTenantId = popServer.AzureTenantId ?? string.Empty,
                               RefreshToken = !string.IsNullOrEmpty(popServer.RefreshToken) ? popServer.RefreshToken.EncryptString() : string.Empty,
                               AccessToken = !string.IsNullOrEmpty(popServer.AccessToken) ? popServer.AccessToken.EncryptString() : string.Empty,
                               TokenExpiry = popServer.TokenExpiry ?? string.Empty
                           }; 
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Overwrites an existing entity in place and returns the same instance. Unlike the
        /// one-argument overload, an unmatched ServerAuthenticationType does not throw: the entity
        /// is returned unchanged.
        /// </summary>
        public static EmailServer Build(PopDto popServer, EmailServer popServerDb)
        {
            switch (popServer.ServerAuthenticationType)
            {
                case PopServerAuthType.POPAuth:
                    // The id is taken from the DTO as well, so a mismatched DTO re-keys the loaded
                    // entity.
                    popServerDb.Id = popServer.Id;
                    popServerDb.Description = popServer.Description;
                    popServerDb.Type = popServer.Type;
                    // Unlike Build(PopDto), this overload turns a null Host into an empty string.
                    popServerDb.Host = popServer.Host ?? string.Empty;
                    popServerDb.Port = popServer.Port;
                    popServerDb.UserName = popServer.UserName ?? string.Empty;
                    // A null password in the DTO replaces the stored password with an empty
                    // string, not with the old value.
                    popServerDb.Password = popServer.Password != null ? popServer.Password.EncryptString() : string.Empty;
                    popServerDb.SPA = popServer.SPA;
                    popServerDb.SSL = popServer.SSL;
                    popServerDb.TLS = popServer.TLS;
                    popServerDb.ConnectTimeout = popServer.ConnectTimeout;
                    popServerDb.ReadTimeout = popServer.ReadTimeout;
                    popServerDb.ServerAuthenticationType = popServer.ServerAuthenticationType;
                    popServerDb.ClientId = string.Empty; // clear out OAuth
                    popServerDb.AzureTenantId = string.Empty; // clear out OAuth
                    popServerDb.RefreshToken = string.Empty; // clear out OAuth
                    popServerDb.AccessToken = string.Empty; // clear out OAuth
                    popServerDb.TokenExpiry = string.Empty; // clear out OAuth
                    break;
                case PopServerAuthType.Office365:
                    popServerDb.Id = popServer.Id;
                    popServerDb.Description = popServer.Description;
                    popServerDb.Type = popServer.Type;
                    // Switching to Office365 resets the POP endpoint fields: host empty, port 0
                    // and every security flag false.
                    popServerDb.Host = string.Empty;
                    popServerDb.Port = 0;
                    popServerDb.UserName = popServer.UserName ?? string.Empty;
                    popServerDb.Password = popServer.Password != null ? popServer.Password.EncryptString() : string.Empty;
                    popServerDb.SPA = false;
                    popServerDb.SSL = false;
                    popServerDb.TLS = false;
                    popServerDb.ConnectTimeout = popServer.ConnectTimeout;
                    popServerDb.ReadTimeout = popServer.ReadTimeout;
                    popServerDb.ServerAuthenticationType = popServer.ServerAuthenticationType;
                    popServerDb.ClientId = popServer.ClientId ?? string.Empty;
                    popServerDb.AzureTenantId = popServer.AzureTenantId ?? string.Empty;
                    // An empty or null token in the DTO clears the stored token. Any other value
                    // is encrypted before it is stored.
                    popServerDb.RefreshToken = !string.IsNullOrEmpty(popServer.RefreshToken) ?
                        popServer.RefreshToken.EncryptString() : string.Empty;
                    popServerDb.AccessToken = !string.IsNullOrEmpty(popServer.AccessToken) ?
                        popServer.AccessToken.EncryptString() : string.Empty;
                    popServerDb.TokenExpiry = popServer.TokenExpiry ?? string.Empty;
                    break;
            }

            return popServerDb;
        }

        /// <summary>
        /// Updates only the id, description, user name, password, AzureTenantId and ClientId,
        /// whatever the ServerAuthenticationType. Host, port, flags, auth type, tokens and expiry
        /// keep their stored values.
        /// </summary>
        public static EmailServer BuildForOAuthUpdate(PopDto popServer, EmailServer popServerDb)
        {
            popServerDb.Id = popServer.Id;
            popServerDb.Description = popServer.Description;
            popServerDb.UserName = popServer.UserName ?? string.Empty;
            popServerDb.Password = popServer.Password != null ? popServer.Password.EncryptString() : string.Empty;
            popServerDb.AzureTenantId = popServer.AzureTenantId ?? string.Empty;
            popServerDb.ClientId = popServer.ClientId ?? string.Empty;
            // The same entity instance passed in is returned after it is modified.
            return popServerDb;
        }
    }
}
