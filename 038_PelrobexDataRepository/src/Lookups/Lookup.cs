/*
 * Persisted lookup definition holding SQL select, from and where parts, a connection string, an
 * internal table name, and caching and safe-lookup flags. Two Lookup objects count as the same
 * entity when their Id matches.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using OM;

    public class Lookup : CRUDDomainObject<Lookup>
    {
        /// <summary>
        /// Both constructors give every string property except Id an empty value. UseSafeLookup
        /// starts true, while CacheLookup and IsInternal start false.
        /// </summary>
        public Lookup() => Initialise();

        public Lookup(ISessionBuilder sessionBuilder) : this()
        {
        }

        public virtual string Id { get; set; }

        public virtual string Descrption { get; set; }

        public virtual bool IsInternal { get; set; }

        public virtual string SqlSelect { get; set; }

        public virtual string SqlFrom { get; set; }

        public virtual string SqlWhere { get; set; }

        public virtual string ConnectionString { get; set; }

        public virtual string InternalLookupTable { get; set; }

        public virtual bool CacheLookup { get; set; }

        public virtual bool UseSafeLookup { get; set; }

        public virtual byte[] Version { get; set; }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties() => new[] { this.GetType().GetProperty("Id") };

        private void Initialise()
        {
            this.Descrption = string.Empty;
            this.IsInternal = false;
            this.SqlSelect = string.Empty;
            this.SqlFrom = string.Empty;
            this.SqlWhere = string.Empty;
            this.ConnectionString = string.Empty;
            this.InternalLookupTable = string.Empty;
            this.UseSafeLookup = true;
            this.CacheLookup = false;
        }
    }
}
