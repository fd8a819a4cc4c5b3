/*
 * Extracts a token value from a raw response text using a query path.
 */
namespace Pelrobex.Data.Transform.Webservices.OAuth2
{
    internal interface IOAuthResponse
    {
        string GetTokenValue(string response, string path);
    }
}
