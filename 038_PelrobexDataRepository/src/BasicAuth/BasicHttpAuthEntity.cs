/*
 * Basic-auth entity whose header dictionary is persisted as one encrypted string. The mapped
 * HttpTokensInternal property serialises Headers into a key/value string and encrypts it when
 * read. When written, it decrypts the value and parses it back into a new Headers dictionary.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Utils;


namespace Pelrobex.Data.Repository.BasicAuth
{
    [Serializable]
    // ReSharper disable once UnusedType.Global
    public class BasicHttpAuthEntity : CRUDDomainObject<BasicHttpAuthEntity>
    {
        public BasicHttpAuthEntity() : base()
        {
            Initialise();
        }

        public BasicHttpAuthEntity(ISessionBuilder sessionBuilder) : base(sessionBuilder)
        {
            Initialise();
        }

        public virtual string BasicAuthId { get; set; }
        public virtual string Description { get; set; }
        public virtual Dictionary<string, string> Headers { get; set; }
        public virtual string TestUrl { get; set; }
        public virtual byte[] Version { get; set; }


        #region Enable property coecion from DB to Model
        // This is required to coerse decrypted value into a dictionary
        // 2-way property used by the Map 
        protected internal virtual string HttpTokensInternal
        {
            // A null Headers is encrypted as an empty string instead of failing on the null.
            get => Encryption.EncryptString(Headers?.ToKeyValueString(true)?? string.Empty);
            // Assigning this property replaces Headers entirely, so a row loaded from the database
            // overwrites the dictionary created in Initialise.
            set => Headers = Encryption.DecryptString(value, string.Empty).ParseStringIntoTokens(true);
        }
        #endregion

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            yield return GetType().GetProperty(nameof(BasicAuthId));
        }

        private void Initialise()
        {
            Headers = new Dictionary<string, string>();
            Description = string.Empty;
            // This goes through the setter above, so the empty dictionary from the earlier line is
            // replaced by whatever decrypting and parsing an empty string produces.
            HttpTokensInternal = string.Empty;
            TestUrl = string.Empty;
        }
    }
}
