/*
 * Persistent email group holding a description, an SMTP server id and four address lists. Both
 * constructors start the From, To, CC and BCC addresses as empty strings, while Description and
 * MailServerId stay null until set.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.EmailGrp
{
    [Serializable]
    public class EmailGroup : CRUDDomainObject<EmailGroup>
    {
        public EmailGroup()
        {
            Initialise();
        }

        public EmailGroup(ISessionBuilder sessionBuilder) : base(sessionBuilder)
        {
            Initialise();
        }

        public virtual string Id { get; set; }

        public virtual string Description { get; set; }

        public virtual string MailServerId { get; set; }

        public virtual string FromAddress { get; set; }

        public virtual string ToAddress { get; set; }

        public virtual string CCAddress { get; set; }

        public virtual string BCCAddress { get; set; }

        public virtual byte[] Version { get; set; }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // Only Id forms the type-specific signature, even though the mapping's composite key
            // also includes TenantId.
            return new[] { GetType().GetProperty(nameof(Id)) };
        }

        private void Initialise()
        {
            FromAddress = string.Empty;
            ToAddress = string.Empty;
            CCAddress = string.Empty;
            BCCAddress = string.Empty;
        }
    }
}
