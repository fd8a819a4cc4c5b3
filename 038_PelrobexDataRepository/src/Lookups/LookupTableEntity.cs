/*
 * Maps one lookup table definition: its id, description, value label, a show-key flag and twenty
 * configurable extra field slots, plus a string-keyed collection of LookupAuthorisation records.
 * The records live in an internal dictionary, and the public LookupAuthorisation property exposes
 * a ParentReferencingDictionary wrapper built over it. Each time the internal dictionary is
 * assigned through its property, the wrapper is rebuilt so the two stay paired. The signature this
 * type supplies to the CRUDDomainObject base consists of LookupId alone.
 */
using Pelrobex.Data.Repository.LookupAuthorisations;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Resources;
using System.Collections.Generic;
using System.Reflection;

namespace Pelrobex.Data.Repository.Lookups
{
    /// <summary>
    /// Inherits CRUD behaviour from CRUDDomainObject, with itself as the type argument; the mapped
    /// properties are virtual, so subclasses can override them.
    /// </summary>
    public class LookupTableEntity : CRUDDomainObject<LookupTableEntity>
    {
        /// <summary>
        /// Backing store for the authorisation records, keyed by string; it is reached only through
        /// InternalLookupAuthorisation or the wrapper built over it.
        /// </summary>
        private IDictionary<string, LookupAuthorisation> _internalLookupAuthorisation;

        public LookupTableEntity()
        {
            // Assigning through the property rather than the field runs its setter, which builds
            // the LookupAuthorisation wrapper over this new empty dictionary.
            InternalLookupAuthorisation = new Dictionary<string, LookupAuthorisation>();

            SetProxiedCollections();
        }

        /// <summary>
        /// The session builder argument is not kept; the instance starts in the same state as one
        /// made by the parameterless constructor.
        /// </summary>
        public LookupTableEntity(ISessionBuilder sessionBuilder) : this()
        {
        }

        /// <summary>
        /// LookupId is the only property that GetTypeSpecificSignatureProperties returns, so it
        /// alone forms this type's signature.
        /// </summary>
        public virtual string LookupId { get; set; }
        public virtual string Description { get; set; }
        public virtual string LookupValueLabel { get; set; }
        public virtual bool ShowKey { get; set; }

        /// <summary>
        /// Twenty field slots follow, each with the same four properties: an enabled flag, a name,
        /// a DynamicFieldType and a Def string. The number suffix ties them together, so
        /// Fld07Enabled, Fld07Name, Fld07Type and Fld07Def all describe slot seven.
        /// </summary>
        public virtual bool Fld01Enabled { get; set; }
        public virtual string Fld01Name { get; set; }
        public virtual DynamicFieldType Fld01Type { get; set; }
        public virtual string Fld01Def { get; set; }

        public virtual bool Fld02Enabled { get; set; }
        public virtual string Fld02Name { get; set; }
        public virtual DynamicFieldType Fld02Type { get; set; }
        public virtual string Fld02Def { get; set; }

        public virtual bool Fld03Enabled { get; set; }
        public virtual string Fld03Name { get; set; }
        public virtual DynamicFieldType Fld03Type { get; set; }
        public virtual string Fld03Def { get; set; }

        public virtual bool Fld04Enabled { get; set; }
        public virtual string Fld04Name { get; set; }
        public virtual DynamicFieldType Fld04Type { get; set; }
        public virtual string Fld04Def { get; set; }

        public virtual bool Fld05Enabled { get; set; }
        public virtual string Fld05Name { get; set; }
        public virtual DynamicFieldType Fld05Type { get; set; }
        public virtual string Fld05Def { get; set; }

        public virtual bool Fld06Enabled { get; set; }
        public virtual string Fld06Name { get; set; }
        public virtual DynamicFieldType Fld06Type { get; set; }
        public virtual string Fld06Def { get; set; }

        public virtual bool Fld07Enabled { get; set; }
        public virtual string Fld07Name { get; set; }
        public virtual DynamicFieldType Fld07Type { get; set; }
        public virtual string Fld07Def { get; set; }

        public virtual bool Fld08Enabled { get; set; }
        public virtual string Fld08Name { get; set; }
        public virtual DynamicFieldType Fld08Type { get; set; }
        public virtual string Fld08Def { get; set; }

        public virtual bool Fld09Enabled { get; set; }
        public virtual string Fld09Name { get; set; }
        public virtual DynamicFieldType Fld09Type { get; set; }
        public virtual string Fld09Def { get; set; }

        public virtual bool Fld10Enabled { get; set; }
        public virtual string Fld10Name { get; set; }
        public virtual DynamicFieldType Fld10Type { get; set; }
        public virtual string Fld10Def { get; set; }

        public virtual bool Fld11Enabled { get; set; }
        public virtual string Fld11Name { get; set; }
        public virtual DynamicFieldType Fld11Type { get; set; }
        public virtual string Fld11Def { get; set; }

        public virtual bool Fld12Enabled { get; set; }
        public virtual string Fld12Name { get; set; }
        public virtual DynamicFieldType Fld12Type { get; set; }
        public virtual string Fld12Def { get; set; }

        public virtual bool Fld13Enabled { get; set; }
        public virtual string Fld13Name { get; set; }
        public virtual DynamicFieldType Fld13Type { get; set; }
        public virtual string Fld13Def { get; set; }

        public virtual bool Fld14Enabled { get; set; }
        public virtual string Fld14Name { get; set; }
        public virtual DynamicFieldType Fld14Type { get; set; }
        public virtual string Fld14Def { get; set; }

        public virtual bool Fld15Enabled { get; set; }
        public virtual string Fld15Name { get; set; }
        public virtual DynamicFieldType Fld15Type { get; set; }
        public virtual string Fld15Def { get; set; }

        public virtual bool Fld16Enabled { get; set; }
        public virtual string Fld16Name { get; set; }
        public virtual DynamicFieldType Fld16Type { get; set; }
        public virtual string Fld16Def { get; set; }

        public virtual bool Fld17Enabled { get; set; }
        public virtual string Fld17Name { get; set; }
        public virtual DynamicFieldType Fld17Type { get; set; }
        public virtual string Fld17Def { get; set; }

        public virtual bool Fld18Enabled { get; set; }
        public virtual string Fld18Name { get; set; }
        public virtual DynamicFieldType Fld18Type { get; set; }
        public virtual string Fld18Def { get; set; }

        public virtual bool Fld19Enabled { get; set; }
        public virtual string Fld19Name { get; set; }
        public virtual DynamicFieldType Fld19Type { get; set; }
        public virtual string Fld19Def { get; set; }

        public virtual bool Fld20Enabled { get; set; }
        public virtual string Fld20Name { get; set; }
        public virtual DynamicFieldType Fld20Type { get; set; }
        public virtual string Fld20Def { get; set; }

        /// <summary>
        /// Wrapper over the internal dictionary. Assigning this property directly replaces only the
        /// wrapper and leaves _internalLookupAuthorisation unchanged, so the two are then no longer
        /// paired.
        /// </summary>
        public virtual ParentReferencingDictionary<string, LookupAuthorisation> LookupAuthorisation { get; set; }
        /// <summary>
        /// Setting this swaps the underlying dictionary and at once rebuilds the public wrapper.
        /// Code that replaces the collection should go through this property rather than the field.
        /// </summary>
        protected internal virtual IDictionary<string, LookupAuthorisation> InternalLookupAuthorisation
        {
            get => _internalLookupAuthorisation;
            set
            {
                _internalLookupAuthorisation = value;
                SetProxiedCollections();
            }
        }

        private void SetProxiedCollections()
        {
            // Each call creates a fresh wrapper over the current _internalLookupAuthorisation,
            // passing this object as parent along with the strings JobId and LookUpTable. Any
            // earlier wrapper object is replaced rather than updated.
            LookupAuthorisation = new ParentReferencingDictionary<string, LookupAuthorisation>(_internalLookupAuthorisation, this, "JobId", "LookUpTable");
        }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // GetProperty looks the property up by name at runtime and returns null if no public
            // property called LookupId exists, so renaming LookupId means changing this string
            // too.
            return new[]
            {
                GetType().GetProperty("LookupId")
            };
        }

        /// <summary>
        /// Resets the identity, description, label, ShowKey and each slot's Enabled, Name and Def
        /// to empty strings or false. The Fld##Type properties and the authorisation collection are
        /// left as they were.
        /// </summary>
        private void Initialise()
        {
            LookupId = string.Empty;
            Description = string.Empty;
            LookupValueLabel = string.Empty;
            ShowKey = false;

            Fld01Enabled = false;
            Fld01Name = string.Empty;
            Fld01Def = string.Empty;
            Fld02Enabled = false;
            Fld02Name = string.Empty;
            Fld02Def = string.Empty;
            Fld03Enabled = false;
            Fld03Name = string.Empty;
            Fld03Def = string.Empty;
            Fld04Enabled = false;
            Fld04Name = string.Empty;
            Fld04Def = string.Empty;
            Fld05Enabled = false;
            Fld05Name = string.Empty;
            Fld05Def = string.Empty;
            Fld06Enabled = false;
            Fld06Name = string.Empty;
            Fld06Def = string.Empty;
            Fld07Enabled = false;
            Fld07Name = string.Empty;
            Fld07Def = string.Empty;
            Fld08Enabled = false;
            Fld08Name = string.Empty;
            Fld08Def = string.Empty;
            Fld09Enabled = false;
            Fld09Name = string.Empty;
            Fld09Def = string.Empty;
            Fld10Enabled = false;
            Fld10Name = string.Empty;
            Fld10Def = string.Empty;
            Fld11Enabled = false;
            Fld11Name = string.Empty;
            Fld11Def = string.Empty;
            Fld12Enabled = false;
            Fld12Name = string.Empty;
            Fld12Def = string.Empty;
            Fld13Enabled = false;
            Fld13Name = string.Empty;
            Fld13Def = string.Empty;
            Fld14Enabled = false;
            Fld14Name = string.Empty;
            Fld14Def = string.Empty;
            Fld15Enabled = false;
            Fld15Name = string.Empty;
            Fld15Def = string.Empty;
            Fld16Enabled = false;
            Fld16Name = string.Empty;
            Fld16Def = string.Empty;
            Fld17Enabled = false;
            Fld17Name = string.Empty;
            Fld17Def = string.Empty;
            Fld18Enabled = false;
            Fld18Name = string.Empty;
            Fld18Def = string.Empty;
            Fld19Enabled = false;
            Fld19Name = string.Empty;
            Fld19Def = string.Empty;
            Fld20Enabled = false;
            Fld20Name = string.Empty;
            Fld20Def = string.Empty;
        }
    }
}
