/*
 * Persistent entity for a web service lookup: a query URL, a return path, a content type, caching
 * and headers, plus the id of the web behaviour it uses. Headers are held as a dictionary and
 * persisted through an encrypted string property, the same way as in the behaviour entity.
 */
using System;
using System.Collections.Generic;

using Pelrobex.Data.Repository.OM;
using Pelrobex.Resources;
using System.Reflection;
using Pelrobex.Utils;

namespace Pelrobex.Data.Repository.WebserviceLookup
{
    [Serializable]
    public class WebserviceLookupEntity : DomainObject
    {
        private const HttpContentType CONTENT_TYPE_DEFAULT = HttpContentType.eJSON;

        public WebserviceLookupEntity()
        {
            Initialise();
        }

        public virtual string LookupId { get; set; }
        public virtual string Description { get; set; }
        public virtual string WebserviceBehaviourId { get; set; }
        public virtual HttpContentType ContentType { get; set; }
        public virtual string QueryUrl { get; set; }
        public virtual string ReturnPath { get; set; }
        public virtual bool CacheLookup { get; set; }
        public virtual Dictionary<string, string> Headers { get; set; }
        public virtual byte[] Version { get; set; }

        /// <summary>
        /// Storage form of Headers, encrypted on read and decrypted and parsed on write. Null
        /// Headers are stored as an encrypted empty string.
        /// </summary>
        protected internal virtual string HttpTokensInternal
        {
            get { return (Headers?.ToKeyValueString() ?? string.Empty).EncryptString(); }
            set { Headers = value.DecryptString().ParseStringIntoTokens(); }
        }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // LookupId alone is this type's contribution to the equality signature.
            return new[] { GetType().GetProperty(nameof(LookupId)) };
        }

        /// <summary>
        /// A new lookup defaults to JSON content with caching on. WebserviceBehaviourId and Headers
        /// stay null here.
        /// </summary>
        private void Initialise()
        {
            Description = string.Empty;
            ContentType = CONTENT_TYPE_DEFAULT;
            QueryUrl = string.Empty;
            ReturnPath = string.Empty;
            CacheLookup = true;
        }
    }
}
