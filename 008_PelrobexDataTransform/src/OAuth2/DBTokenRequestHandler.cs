using Pelrobex.Utils;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Data.Transform.OAuth2
{
    /// <summary>
    /// Used when a token is already persited in the DB, this class will just return it.
    /// </summary>
    public class DBTokenRequestHandler : IOAuthTokenRequest
    {
        /// <summary>
        /// Returns a decrypted persited token.
        /// </summary>
        /// <param name="auth"></param>
        /// <returns></returns>
        public string GetToken(OAuth auth)
        {
            // A missing stored token gives an empty string instead of an error.
            if(string.IsNullOrEmpty(auth.PersistentToken))
                return string.Empty;
            
            // The stored token is held encrypted and is decrypted on each call.
            return Encryption.DecryptString(auth.PersistentToken, null);
        }
        /// <summary>
        /// Not used.
        /// </summary>
        /// <param name="auth"></param>
        /// <returns></returns>
        public string Describe(OAuth auth)
        {
            return string.Empty;
        }
    }
}
