/*
 * Mutable result of an authorisation request, holding the issued tokens, their expiry and any
 * extra response values.
 */
using System;
using System.Collections.Generic;

namespace Pelrobex.Services.AuthenticationProxy.Model
{
    public class AuthorisationResult
    {
        public Guid Id { get; set; }
        public string RequestType { get; set; }
        public string Response { get; set; }
        public string AuthToken { get; set; }
        public string RefreshToken { get; set; }
        public DateTime ExpiresAt { get; set; }
        /// <summary>
        /// Starts as an empty dictionary, so adding entries needs no null check unless the setter
        /// assigns null.
        /// </summary>
        public Dictionary<string, string> AdditionalResponseValues { get; set; } = new Dictionary<string, string>();
    }
}
