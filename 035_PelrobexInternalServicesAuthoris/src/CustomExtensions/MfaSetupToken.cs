using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.WebUtilities;
using System.Text;

namespace Pelrobex.InternalServices.Authorisation.CustomExtensions
{
    /// <summary>
    /// Generates and verifies a token used to prove that a user
    /// has viewed the MFA setup instructions. The authenticator key
    /// persists, so a fresh token can always be issued against that key.
    /// </summary>
    public static class MfaSetupToken
    {
        public const string MFA_SETUP_PURPOSE = "MfaSetup";

        /// <summary>
        /// Returns a base64url-encoded token. Allocates the authenticator
        /// key first if one doesn't already exist, otherwise leaves it
        /// untouched so a fresh token doesn't strand the user's existing
        /// TOTP scan.
        /// </summary>
        public static async Task<string> GenerateMfaSetupCodeAsync<TUser>(
            this UserManager<TUser> userManager,
            TUser user) where TUser : class
        {
            string? key = await userManager.GetAuthenticatorKeyAsync(user);
            if (string.IsNullOrEmpty(key))
            {
                // Must come before token generation: resetting the key renews the security stamp,
                // which would invalidate a token issued earlier.
                await userManager.ResetAuthenticatorKeyAsync(user);
            }

            // The token verifies only for the same user and MFA_SETUP_PURPOSE. A later security
            // stamp change makes it fail.
            string rawToken = await userManager.GenerateUserTokenAsync(
                user,
                TokenOptions.DefaultProvider,
                MFA_SETUP_PURPOSE);

            // The raw token can contain '+', '/' and '='. Base64url lets it travel in a URL or
            // form field without further escaping.
            return WebEncoders.Base64UrlEncode(Encoding.UTF8.GetBytes(rawToken));
        }

        /// <summary>
        /// Decodes the supplied token and verifies it as a setup token
        /// for this user.
        /// </summary>
        public static async Task<bool> VerifyMfaSetupCodeAsync<TUser>(
            this UserManager<TUser> userManager,
            TUser user,
            string encodedCode) where TUser : class
        {
            // Empty or null input fails without calling Identity.
            if (string.IsNullOrEmpty(encodedCode))
            {
                return false;
            }

            string rawToken;
            try
            {
                // Malformed base64url returns false instead of throwing. Only FormatException is
                // caught.
                rawToken = Encoding.UTF8.GetString(WebEncoders.Base64UrlDecode(encodedCode));
            }
            catch (FormatException)
            {
                return false;
            }

            return await userManager.VerifyUserTokenAsync(
                user,
                TokenOptions.DefaultProvider,
                MFA_SETUP_PURPOSE,
                rawToken);
        }
    }
}
