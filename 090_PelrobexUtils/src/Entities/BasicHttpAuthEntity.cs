/*
 * Holds a set of HTTP header values identified by BasicAuthId, stored in encrypted form. Headers
 * is the only state kept for them. HttpTokensInternal builds the encrypted text from Headers on
 * each read and rebuilds Headers on each write.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    [Serializable]
    public class BasicHttpAuthEntity : CRUDDomainObject<BasicHttpAuthEntity>
    {
        public BasicHttpAuthEntity() { Initialise(); }

        public BasicHttpAuthEntity(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }

        #region Properties
        public virtual string BasicAuthId { get; set; }
        public virtual string Description { get; set; }
        public virtual Dictionary<string, string> Headers { get; set; }
        public virtual string TestUrl { get; set; }
        public virtual byte[] Version { get; set; }
        protected internal virtual string HttpTokensInternal
        {
            // If Headers is null, an empty string is encrypted, so the encryption call never
            // receives null from here.
            get => Encryption.EncryptString(Headers?.ToKeyValueString(true) ?? string.Empty);
            set => Headers = Encryption.DecryptString(value, string.Empty).ParseStringIntoTokens(true);
        }
        #endregion

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // GetProperty takes the name as a string, so renaming BasicAuthId without changing
            // this string makes it return null.
            return new[] {
                this.GetType().GetProperty("BasicAuthId"),
            };
        }

        private void Initialise()
        {
            Headers = new Dictionary<string, string>();
            Description = string.Empty;
            // This assignment runs the HttpTokensInternal setter. Headers therefore ends up as the
            // parsed result, not the dictionary assigned two lines earlier.
            this.HttpTokensInternal = string.Empty;
            TestUrl = string.Empty;
        }
    }
}
