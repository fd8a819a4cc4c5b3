/*
 * Result of a token refresh: new access and refresh tokens, their expiry, and extra response
 * values.
 */
using System;
using System.Collections.Generic;

namespace Pelrobex.Services.AuthenticationProxy.Model
{
    public class RefreshResult
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public DateTime ExpiresAt { get; set; }

        /// <summary>
        /// Starts empty rather than null, so callers can add values directly.
        /// </summary>
        public Dictionary<string, string> AdditionalResponseValues { get; set; } = new Dictionary<string, string>();
    }
}
