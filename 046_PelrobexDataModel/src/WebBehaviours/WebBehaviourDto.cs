/*
 * Describes how to call a web endpoint: its base URL, authentication, throttling, paging, error
 * paths, headers and a test URL. The three enum settings default to their eNone members, and every
 * other property starts null or false.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.Data.Model.WebBehaviours
{
    public class WebBehaviourDto
    {
        public string? BehaviourId { get; set; }
        public string? Description { get; set; }
        public string? BaseUrl { get; set; }
        public HttpAuthenticationType AuthenticationType { get; set; } = HttpAuthenticationType.eNone;
        public string? AuthenticationId { get; set; }
        /// <summary>
        /// Typed as object, so any value is accepted; nothing here checks it against
        /// AuthenticationType.
        /// </summary>
        public object? AuthenticationObject { get; set; }
        public HttpThrottle HttpThrottleType { get; set; } = HttpThrottle.eNone;
        public string? HttpThrottleSettings { get; set; } // BASE64 Encoded JSON blob
        public string? PageSettings { get; set; } // BASE64 encoded JSON blob of page settings - so really it's the page type that is important
        public Paging PagingType { get; set; } = Paging.eNone;
        public string? ErrorIDPath { get; set; }
        public string? ErrorMessagePath { get; set; }
        public bool Trace { get; set; }
        public string? TennantId { get; set; }
        public Dictionary<string, string>? Headers { get; set; }
        public string? TestUrl { get; set; }
    }
}
