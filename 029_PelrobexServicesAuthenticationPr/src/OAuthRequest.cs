/*
 * Mutable inputs for an OAuth request, keyed by a Guid and carrying the request type, encryption
 * key and result-page redirect.
 */
using System;

namespace Pelrobex.Services.AuthenticationProxy.Model
{
    public class OAuthRequest
    {
        public Guid IManAuthId { get; set; }
        public string SerialNumber { get; set; }
        public string OAuthRequestType { get; set; }
        public string EncryptionKey { get; set; }
        public string ResultPageRedirect { get; set; }
    }
}
