/*
 * Entity for one value row of a multi-key lookup, linked to its parent lookup and carrying its own
 * version.
 */
using Pelrobex.Resources;
using Pelrobex.Data.Repository.OM;
using System.Collections.Generic;

namespace Pelrobex.Data.Repository.Lookups
{
    using System;

    [Serializable]
    public class LookupMultiKeyValue : DomainObject
    {
        public virtual int Id { get; protected internal set; }

        public virtual LookupMultiKey LookupMultiKey { get; set; }

        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        public virtual string LookupValue { get; set; } = string.Empty;

        public virtual byte[] Version { get; set; }

        /// <summary>
        /// The signature uses the parent and the value text, not Id, matching the unique key on
        /// those two columns in the value map.
        /// </summary>
        protected override IEnumerable<System.Reflection.PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[]
            {
                GetType().GetProperty(nameof(LookupMultiKey)), 
                GetType().GetProperty(nameof(LookupValue))
            };
        }
    }
}
