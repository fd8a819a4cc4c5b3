/*
 * Obtains a token for an OAuth profile during a transform, or returns a description of the
 * profile.
 */
using Pelrobex.Data.Model.OAuth;

namespace Pelrobex.Data.Transform.Webservices.OAuth2
{
    public interface IOAuthTokenRequest
    {
        OAuthTokenResponse GetToken(OAuthDto auth, string transformId);

        string Describe(OAuthDto auth);
    }
}
