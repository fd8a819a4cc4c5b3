/*
 * Persistent entity that ties a JobId to a LookupTableEntity. Its integer Id alone is the
 * type-specific signature given to the CRUDDomainObject base. Initialise runs from both
 * constructors and sets JobId to an empty string, so it never starts as null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using MediatR;
using Pelrobex.Data.Repository.Lookups;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.LookupAuthorisations
{
    [Serializable]
    public class LookupAuthorisation : CRUDDomainObject<LookupAuthorisation>
    {
        public LookupAuthorisation() : base() => Initialise();
        public LookupAuthorisation(ISessionBuilder sessionBuilder) : this() => Initialise();
        
        public virtual int Id { get; set; }
        public virtual LookupTableEntity LookUpTable { get; set; }
        public virtual string JobId { get; set; }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties() =>
            new[]
            {
                GetType().GetProperty(nameof(Id))
            };

        private void Initialise()
        {
            JobId = string.Empty;
        }
    }
}
