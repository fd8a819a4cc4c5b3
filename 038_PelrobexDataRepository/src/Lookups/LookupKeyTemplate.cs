/*
 * Persistent entity holding a key's name and LookupKeyType, with a version value, built on
 * CRUDDomainObject either without arguments or from a session builder.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.Lookups
{
    [Serializable]
    public class LookupKeyTemplate : CRUDDomainObject<LookupKeyTemplate>
    {
        public virtual LookupKeyType LookupKeyType { get; set; } = LookupKeyType.Simple;

        public virtual string KeyName { get; set; } = string.Empty;

        public LookupKeyTemplate() { }

        public LookupKeyTemplate(ISessionBuilder sessionBuilder) : base(sessionBuilder) { }

        /// <summary>
        /// The setter is protected internal, so code in this assembly such as
        /// LookupKeyTemplateMapper can assign the Id.
        /// </summary>
        public virtual int Id { get; protected internal set; }

        public virtual byte[] Version { get; set; }

        /// <summary>
        /// Id is the only type-specific signature property this class supplies to its base.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[]
            {
                GetType().GetProperty(nameof(Id))
            };
        }
    }
}
