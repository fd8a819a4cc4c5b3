/*
 * Persistent custom property entity that belongs to one set and holds values for each user. A
 * mapped internal list backs those values, and a public wrapper over that list is rebuilt whenever
 * the list is assigned, so both refer to the same list.
 */
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.CustomPropertySets;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.CustomProperties
{
    [System.Serializable]
    public class CustomProperty : CRUDDomainObject<CustomProperty>
    {
        private IList<CustomPropertyValue> _internalPropertyValues;

        /// <summary>
        /// Initialise runs first so Name and Configuration start empty rather than null. Assigning
        /// the list through its setter already builds the wrapper, so the next call rebuilds it
        /// once more over the same list.
        /// </summary>
        public CustomProperty()
        {
            Initialise();
            InternalPropertyValues = new List<CustomPropertyValue>();
            SetProxiedCollections();
        }

        #region PublicProperties

        public virtual int CustomPropertyId { get; set; }

        public virtual string Name { get; set; }

        public virtual string Configuration { get; set; }

        public virtual CustomPropertySet CustomPropertySet { get; set; }

        public virtual ParentReferencingList<CustomPropertyValue> CustomPropertyValues { get; set; }

        #endregion PublicProperties

        #region Internal Properties

        protected internal virtual IList<CustomPropertyValue> InternalPropertyValues
        {
            get => _internalPropertyValues;
            set
            {
                _internalPropertyValues = value;
                SetProxiedCollections();
            }
        }

        #endregion Internal Properties

        /// <summary>
        /// Supplies CustomPropertyId together with TenantId as this type's signature properties to
        /// the base class.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[]
            {
                GetType().GetProperty(nameof(CustomPropertyId)),
                GetType().GetProperty(nameof(TenantId))
            };
        }

        private void SetProxiedCollections()
        {
            CustomPropertyValues = new ParentReferencingList<CustomPropertyValue>(_internalPropertyValues, this, "CustomPropertyValueId", "CustomProperty");
        }

        private void Initialise()
        {
            Name = string.Empty;
            Configuration = string.Empty;
        }
    }
}
