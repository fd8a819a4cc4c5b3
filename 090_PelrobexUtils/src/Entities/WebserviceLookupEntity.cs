/*
 * A persisted web service lookup keyed by LookupId. It runs a query URL and return path under a
 * referenced WebserviceBehaviour, with a content type, a cache flag and its own encrypted HTTP
 * headers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    [Serializable]
    public class WebserviceLookupEntity : CRUDDomainObject<WebserviceLookupEntity>
    {
        public WebserviceLookupEntity() { Initialise(); }

        public WebserviceLookupEntity(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }

        /// <summary>
        /// New lookups start with no content type set.
        /// </summary>
        private const HttpContentType CONTENT_TYPE_DEFAULT = HttpContentType.eNone;

        #region Properties

        public virtual string LookupId { get; set; }
        public virtual string Description { get; set; }
        /// <summary>
        /// Initialise does not set the behaviour reference, so it starts null.
        /// </summary>
        public virtual WebserviceBehaviour WebserviceBehaviour { get; set; }
        public virtual HttpContentType ContentType { get; set; }
        public virtual string QueryUrl { get; set; }
        public virtual string ReturnPath { get; set; }
        public virtual bool CacheLookup { get; set; }
        public virtual Dictionary<string, string> Headers { get; set; }
        public virtual byte[] Version { get; set; }
        protected internal virtual string HttpTokensInternal
        {
            // Initialise never sets Headers, so on a new instance this getter takes the null
            // branch and encrypts an empty string.
            get => Encryption.EncryptString(Headers?.ToKeyValueString(true) ?? string.Empty);
            set => Headers = Encryption.DecryptString(value, string.Empty).ParseStringIntoTokens(true);
        }

        #endregion

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // LookupId alone is the signature, resolved by name through reflection.
            return new[] {
                this.GetType().GetProperty("LookupId"),
            };
        }

        private void Initialise()
        {
            Description = string.Empty;
            ContentType = CONTENT_TYPE_DEFAULT;
            QueryUrl = string.Empty;
            ReturnPath = string.Empty;
            // New lookups are cached by default.
            CacheLookup = true;
        }
    }
}
