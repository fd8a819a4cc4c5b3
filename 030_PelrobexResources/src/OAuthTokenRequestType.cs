/*
 * Lists four token request styles, 1 to 4, with no TypeConverter attribute.
 */
namespace Pelrobex.Resources;

public enum OAuthTokenRequestType
{
    Header = 1,
    UrlEncoded = 2,
    Body = 3,
    Proxied = 4
}
