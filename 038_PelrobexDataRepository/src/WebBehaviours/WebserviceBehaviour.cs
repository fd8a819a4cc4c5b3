/*
 * Persistent entity for a web service behaviour: base URL, authentication reference, throttling,
 * paging, error paths, trace flag, headers and a test URL. Identity for signature comparison is
 * BehaviourId. Headers live in memory as a dictionary and pass to storage through an encrypted
 * string property.
 */
using System;
using System.Collections.Generic;

using Pelrobex.Data.Repository.OM;
using Pelrobex.Resources;
using System.Reflection;
using Pelrobex.Utils;

namespace Pelrobex.Data.Repository.WebBehaviours
{
    [Serializable]
    public class WebserviceBehaviour : DomainObject
    {
        private const HttpAuthenticationType AUTH_TYPE_DEFAULT = HttpAuthenticationType.eNone;
        private const HttpThrottle THROTTLE_TYPE_DEFAULT = HttpThrottle.eNone;
        private const Paging PAGE_TYPE_DEFAULT = Paging.eNone;

        public WebserviceBehaviour()
        {
            Initialise();
        }

        public override int TenantId { get; set; }
        public virtual string BehaviourId { get; set; }
        public virtual string Description { get; set; }
        public virtual string BaseUrl { get; set; }
        public virtual HttpAuthenticationType AuthenticationType { get; set; }
        public virtual string AuthenticationId { get; set; }
        public virtual HttpThrottle HttpThrottleType { get; set; }
        public virtual string HttpThrottleSettings { get; set; }
        public virtual Paging PagingType { get; set; }
        public virtual string PageSettings { get; set; }
        public virtual string ErrorIDPath { get; set; }
        public virtual string ErrorMessagePath { get; set; }
        public virtual bool Trace { get; set; }
        public virtual Dictionary<string, string> Headers { get; set; }
        public virtual string TestUrl { get; set; }
        /// <summary>
        /// Row version byte array, set by the persistence layer rather than by the mappers.
        /// </summary>
        public virtual byte[] Version { get; set; }

        /// <summary>
        /// Storage form of Headers. Reading it flattens the dictionary to a key-value string and
        /// encrypts it, and null Headers encrypt an empty string. Assigning it decrypts, parses and
        /// replaces Headers completely.
        /// </summary>
        protected internal virtual string HttpTokensInternal
        {
            get { return (Headers?.ToKeyValueString() ?? string.Empty).EncryptString(); }
            set { Headers = value.DecryptString().ParseStringIntoTokens(); }
        }

        /// <summary>
        /// BehaviourId is the property this type adds to the signature that DomainObject compares.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] { GetType().GetProperty(nameof(BehaviourId)) };
        }

        /// <summary>
        /// Defaults give an anonymous, unthrottled, unpaged behaviour with empty strings, so a new
        /// record has no nulls in these fields. Headers is left null.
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
            TestUrl = string.Empty;
        }
    }
}
