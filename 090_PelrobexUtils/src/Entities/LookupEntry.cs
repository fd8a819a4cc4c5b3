/*
 * One row of a lookup table: a LookupKey within the table named by LookupId maps to a
 * LookupResult. Each row also has a description and twenty general-purpose string columns, Fld01
 * to Fld20. Every string starts empty, so no column is null on a new entry.
 */
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    public class LookupEntry : CRUDDomainObject<LookupEntry>
    {
        #region Constructors

        public LookupEntry() { Initialise(); }
        /// <summary>
        /// Chains to the parameterless constructor, so this overload runs the same Initialise as
        /// the one above.
        /// </summary>
        public LookupEntry(ISessionBuilder sessionBuilder) : this() { }

        #endregion

        #region Properties
        public virtual string LookupId { get; set; }
        public virtual string LookupKey { get; set; }
        public virtual string LookupResult { get; set; }
        public virtual string Description { get; set; }
        /// <summary>
        /// The twenty FldNN columns carry no type of their own here; each holds its value as a
        /// string.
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
        #endregion

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // The signature is the pair LookupId and LookupKey. Two entries with the same key in
            // different lookups are therefore distinct, while two with the same pair match. Both
            // names are looked up as strings and must follow any rename.
            return new[] {
                this.GetType().GetProperty("LookupId"),
                this.GetType().GetProperty("LookupKey"),
            };
        }

        private void Initialise()
        {
            LookupId = string.Empty;
            LookupKey = string.Empty;
            LookupResult = string.Empty;
            Description = string.Empty;
            Fld01 = string.Empty;
            Fld02 = string.Empty;
            Fld03 = string.Empty;
            Fld04 = string.Empty;
            Fld05 = string.Empty;
            Fld06 = string.Empty;
            Fld07 = string.Empty;
            Fld08 = string.Empty;
            Fld09 = string.Empty;
            Fld10 = string.Empty;
            Fld11 = string.Empty;
            Fld12 = string.Empty;
            Fld13 = string.Empty;
            Fld14 = string.Empty;
            Fld15 = string.Empty;
            Fld16 = string.Empty;
            Fld17 = string.Empty;
            Fld18 = string.Empty;
            Fld19 = string.Empty;
            Fld20 = string.Empty;
        }
    }
}
