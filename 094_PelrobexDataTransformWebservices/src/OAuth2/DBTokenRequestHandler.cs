/*
 * Produces an OAuth token from values already stored on the OAuthDto, without calling a service:
 * the persistent token is decrypted and the expiry text is parsed.
 */
using System;
using JetBrains.Annotations;
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;

namespace Pelrobex.Data.Transform.Webservices.OAuth2
{
    public class DBTokenRequestHandler : IOAuthTokenRequest
    {
        public OAuthTokenResponse GetToken(OAuthDto auth, string transformId)
        {
            // A null or empty stored token yields an empty token without any decryption attempt.
            var providedTokenValue = !string.IsNullOrEmpty(auth.PersistentToken) ? Encryption.DecryptString(auth.PersistentToken, nameof(auth.PersistentToken)) : string.Empty;
            // Missing or unparseable expiry text becomes DateTime.MinValue.
            var providedExpiry = !DateTime.TryParse(auth.TokenExpiry, out var convertedExpiry) ? DateTime.MinValue : convertedExpiry;
            
            return new OAuthTokenResponse { Token =  providedTokenValue, Expiry = providedExpiry  };
        }
        
        /// <summary>
        /// Returns an empty description for any input.
        /// </summary>
        public string Describe([NotNull]OAuthDto auth)
        {
            return string.Empty;
        }
    }
}
