using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Utils.OM;
using System.Reflection;
using FluentNHibernate.Mapping;

namespace Pelrobex.Utils.Entities
{
    /// <summary>
    /// Represents a lookup used on Lookup services.
    /// </summary>
    public class Lookup : CRUDDomainObject<Lookup>
    {
        public Lookup():
            base()
        {
            Initialise();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the session builder is not used.
        /// </summary>
        public Lookup(ISessionBuilder sessionBuilder) :
            this()
        {
        }

        /// <summary>
        /// Unique lookup id
        /// </summary>
        public virtual string Id { get; set; }

        /// <summary>
        /// A description of the lookup
        /// </summary>
        public virtual string Descrption { get; set; }

        /// <summary>
        /// If set to false, it indicates this lookup will use the database definitions in the lookup to query/update against properties below
        /// such as SQLSelect, SQLFrom etc.
        /// </summary>
        public virtual bool IsInternal { get; set; }

        public virtual string SqlSelect { get; set; }

        public virtual string SqlFrom { get; set; }

        public virtual string SqlWhere { get; set; }

        public virtual string ConnectionString { get; set; }

        public virtual string InternalLookupTable { get; set; }

        /// <summary>
        /// A boolean flag indicating if this lookup object should be cached when used by a lookup service.
        /// </summary>
        public virtual bool CacheLookup { get; set; }

        /// <summary>
        /// A boolean flag indicating if you would like to use safe lookups when using a lookups service
        /// </summary>
        public virtual bool UseSafeLookup { get; set; }

        public virtual byte[] Version { get; set; }

        /// <summary>
        /// Only the string Id forms the signature.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new PropertyInfo[] { GetType().GetProperty("Id") };
        }


        /// <summary>
        /// All string settings start empty, never null. Safe lookups start on and caching off.
        /// </summary>
        private void Initialise()
        {
            Descrption = string.Empty; 
            IsInternal = false;
            SqlSelect = string.Empty;
            SqlFrom = string.Empty;
            SqlWhere = string.Empty;
            ConnectionString = string.Empty;
            InternalLookupTable = string.Empty;
            UseSafeLookup = true;
            CacheLookup = false;
        }
    }
}
