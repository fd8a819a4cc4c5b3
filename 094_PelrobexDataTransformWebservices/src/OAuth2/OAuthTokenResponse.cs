/*
 * Holds a fetched token together with its response cookies and its expiry time.
 */
using System;
using System.Net;

namespace Pelrobex.Data.Transform.Webservices.OAuth2
{
    public class OAuthTokenResponse
    {
        public string Token { get; set; }

        public CookieCollection CookieCollection { get; set; }

        public DateTime Expiry { get; set; }
    }
}
