/*
 * A persisted web service behaviour keyed by BehaviourId. It holds a base URL, an authentication
 * choice, throttling and paging settings, error paths, a tracing flag and a set of HTTP headers.
 * As with the other header-holding entities here, Headers is the stored state and
 * HttpTokensInternal is derived from it. The text is encrypted on read, and on write it is
 * decrypted and parsed back into Headers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    [Serializable]
    public class WebserviceBehaviour : CRUDDomainObject<WebserviceBehaviour>
    {
        public WebserviceBehaviour() { Initialise(); }

        public WebserviceBehaviour(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }

        /// <summary>
        /// Initialise applies these three defaults, all eNone, to new instances.
        /// </summary>
        private const HttpAuthenticationType AUTH_TYPE_DEFAULT = HttpAuthenticationType.eNone;
        private const HttpThrottle THROTTLE_TYPE_DEFAULT = HttpThrottle.eNone;
        private const Paging PAGE_TYPE_DEFAULT = Paging.eNone;

        #region Properties

        public virtual string BehaviourId { get; set; }
        public virtual string Description { get; set; }
        public virtual string BaseUrl { get; set; }
        public virtual HttpAuthenticationType AuthenticationType { get; set; }
        public virtual string AuthenticationId { get; set; }
        /// <summary>
        /// AuthenticationObject is typed as object and is not set by Initialise, so it starts null.
        /// </summary>
        public virtual object AuthenticationObject { get; set; }
        public virtual HttpThrottle HttpThrottleType { get; set; }
        public virtual string HttpThrottleSettings { get; set; }
        public virtual Paging PagingType { get; set; }
        public virtual string PageSettings { get; set; }
        public virtual string ErrorIDPath { get; set; }
        public virtual string ErrorMessagePath { get; set; }
        public virtual bool Trace { get; set; }
        public virtual Dictionary<string, string> Headers { get; set; }
        public virtual byte[] Version { get; set; }
        protected internal virtual string HttpTokensInternal
        {
            // Initialise never sets Headers, so on a new instance this getter sees null Headers
            // and encrypts an empty string instead.
            get => Encryption.EncryptString(Headers?.ToKeyValueString(true) ?? string.Empty);
            set => Headers = Encryption.DecryptString(value, string.Empty).ParseStringIntoTokens(true);
        }

        #endregion

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] {
                this.GetType().GetProperty("BehaviourId"),
            };
        }

        /// <summary>
        /// BehaviourId, AuthenticationObject, Headers and Version are the only reference properties
        /// left null here; every other string starts empty.
        /// </summary>
        private void Initialise()
        {
            Description = string.Empty;
            BaseUrl = string.Empty;
            AuthenticationType = AUTH_TYPE_DEFAULT;
            AuthenticationId = string.Empty;
            HttpThrottleType = THROTTLE_TYPE_DEFAULT;
            HttpThrottleSettings = string.Empty;
            PagingType = PAGE_TYPE_DEFAULT;
            PageSettings = string.Empty;
            ErrorIDPath = string.Empty;
            ErrorMessagePath = string.Empty;
            Trace = false;
        }
    }
}
