/*
 * Persisted lookup entry identified by the pair LookupId and LookupKey, with a result, a
 * description and twenty further string fields. Both constructors set every string to empty, so a
 * new entry never starts with null fields. Entity equality rests on the two key properties alone.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    using System.Collections.Generic;
    using System.Reflection;
    using OM;

    public class LookupEntry : CRUDDomainObject<LookupEntry>
    {
        public LookupEntry()
            => this.Initialise();

        /// <summary>
        /// The session builder argument is not used; this overload only chains to the parameterless
        /// constructor.
        /// </summary>
        public LookupEntry(ISessionBuilder sessionBuilder)
            : this()
        {
        }

        public virtual string LookupId { get; set; }

        public virtual string LookupKey { get; set; }

        public virtual string LookupResult { get; set; }

        public virtual string Description { get; set; }

        /// <summary>
        /// Fld01 to Fld10 correspond to AdditionalResult1 to AdditionalResult10 in
        /// ConnectorSettingsLookupEntryMapper.
        /// </summary>
        public virtual string Fld01 { get; set; }

        public virtual string Fld02 { get; set; }

        public virtual string Fld03 { get; set; }

        public virtual string Fld04 { get; set; }

        public virtual string Fld05 { get; set; }

        public virtual string Fld06 { get; set; }

        public virtual string Fld07 { get; set; }

        public virtual string Fld08 { get; set; }

        public virtual string Fld09 { get; set; }

        public virtual string Fld10 { get; set; }

        public virtual string Fld11 { get; set; }

        public virtual string Fld12 { get; set; }

        public virtual string Fld13 { get; set; }

        public virtual string Fld14 { get; set; }

        public virtual string Fld15 { get; set; }

        public virtual string Fld16 { get; set; }

        public virtual string Fld17 { get; set; }

        public virtual string Fld18 { get; set; }

        public virtual string Fld19 { get; set; }

        public virtual string Fld20 { get; set; }

        /// <summary>
        /// Two entries with the same LookupId and LookupKey count as the same entity, whatever
        /// their other fields hold.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
                    => new[] { this.GetType().GetProperty("LookupId"), this.GetType().GetProperty("LookupKey") };

        private void Initialise()
        {
            this.LookupId = string.Empty;
            this.LookupKey = string.Empty;
            this.LookupResult = string.Empty;
            this.Description = string.Empty;
            this.Fld01 = string.Empty;
            this.Fld02 = string.Empty;
            this.Fld03 = string.Empty;
            this.Fld04 = string.Empty;
            this.Fld05 = string.Empty;
            this.Fld06 = string.Empty;
            this.Fld07 = string.Empty;
            this.Fld08 = string.Empty;
            this.Fld09 = string.Empty;
            this.Fld10 = string.Empty;
            // ConnectorSettingsLookupEntryMapper does not map Fld11 to Fld20, so entries it
            // creates keep these empty values.
            this.Fld11 = string.Empty;
            this.Fld12 = string.Empty;
            this.Fld13 = string.Empty;
            this.Fld14 = string.Empty;
            this.Fld15 = string.Empty;
            this.Fld16 = string.Empty;
            this.Fld17 = string.Empty;
            this.Fld18 = string.Empty;
            this.Fld19 = string.Empty;
            this.Fld20 = string.Empty;
        }
    }
}
