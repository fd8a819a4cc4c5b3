/*
 * Converts between the web user entity and its DTO through the supplied encrypt provider,
 * encrypting the username and password together on the way in and decrypting them on the way out.
 * One overload builds a new entity, another copies DTO settings onto an already loaded entity, and
 * the third turns an entity back into a DTO.
 */
using System;
using Pelrobex.Data.Model.WebUsers;
using Pelrobex.Utils.Cryptography;

namespace Pelrobex.Data.Repository.WebUsers
{
    /// <summary>
    /// Static class to map between WebUser repository objects and WebUserDto forms.
    /// </summary>
    public static class WebUserMapper
    {
        #region Build Methods
        public static WebUserDto Build(WebUser webUser, IEncryptProvider encryptProvider)
        {
            // Decrypts the stored text and splits it at the first ':::'. If the decrypted text
            // lacks the separator, Username and Password come back null.
            var credentials = new Credentials(encryptProvider.DecryptString(webUser.CredentialsInternal));
            // UserToken is rendered in Guid's default hyphenated form and upper-cased, for example
            // 3F2504E0-4F89-11D3-9A0C-0305E82C3301.
            return new WebUserDto
            {
                WebUserId = webUser.WebUserId,
                IsEnabled = webUser.IsEnabled,
                UserToken = webUser.UserToken.ToString().ToUpperInvariant(),
                Username = credentials.Username,
                Password = credentials.Password,
                HttpAuthenticationType = webUser.HttpAuthenticationType,
                HttpThrottleType = webUser.HttpThrottleType,
                RequestPerSecond = webUser.RequestPerSecond
            };
        }
        
        public static WebUser Build(WebUserDto webUser, IEncryptProvider encryptProvider)
        {
            // An empty or unparseable token gets a fresh Guid, so the entity's non-nullable token
            // column always receives a value.
            if (!Guid.TryParse(webUser.UserToken, out var userToken))
            {
                userToken = Guid.NewGuid();
            }
            return new WebUser
            {
                WebUserId = webUser.WebUserId,
                IsEnabled = webUser.IsEnabled,
                UserToken = userToken,
                CredentialsInternal = EncryptCredentials(webUser, encryptProvider),
                HttpAuthenticationType = webUser.HttpAuthenticationType,
                HttpThrottleType = webUser.HttpThrottleType,
                RequestPerSecond = webUser.RequestPerSecond
            };
        }

        /// <summary>
        /// Leaves WebUserId and UserToken on the loaded entity untouched, while the credentials are
        /// re-encrypted from the DTO on each call.
        /// </summary>
        public static WebUser Build(WebUserDto webUser, WebUser webUserDb, IEncryptProvider encryptProvider)
        {
            webUserDb.IsEnabled = webUser.IsEnabled;
            webUserDb.CredentialsInternal = EncryptCredentials(webUser, encryptProvider);
            webUserDb.HttpAuthenticationType = webUser.HttpAuthenticationType;
            webUserDb.HttpThrottleType = webUser.HttpThrottleType;
            webUserDb.RequestPerSecond = webUser.RequestPerSecond;
            return webUserDb;
        }
        #endregion

        private static string EncryptCredentials(WebUserDto webUser, IEncryptProvider encryptProvider)
        {
            // A null username or password concatenates as empty text, so two nulls yield ':::'
            // before encryption.
            var credentials = new Credentials
            {
                Username = webUser.Username,
                Password = webUser.Password
            };
            return encryptProvider.EncryptString(credentials.ToString());
        }
    }
}
