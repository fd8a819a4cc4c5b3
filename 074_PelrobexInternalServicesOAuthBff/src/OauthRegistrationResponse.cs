/*
 * Returns a Guid Id together with a RedirectUri string.
 */
using System;

namespace Pelrobex.InternalServices.OAuthBff.Model
{
    public class OAuthRegistrationResponse
    {
        public Guid Id { get; set; }

        public string  RedirectUri { get; set; }
    }
}
