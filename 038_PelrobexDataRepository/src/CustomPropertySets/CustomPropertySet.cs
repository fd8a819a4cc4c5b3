/*
 * Persistent set of custom properties that follows the property entity's pattern. A mapped
 * internal list holds the members, and a public ParentReferencingList wrapper is built over that
 * list with this set as owner. The wrapper is recreated each time the list is assigned.
 */
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.CustomProperties;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.CustomPropertySets
{
    [System.Serializable]
    public class CustomPropertySet : CRUDDomainObject<CustomPropertySet>
    {
        private IList<CustomProperty> _internalProperties;
        
        public CustomPropertySet()
        {
            Initialise();
            InternalProperties = new List<CustomProperty>();
            SetProxiedCollections();
        }

        #region Public properties
        public virtual int CustomPropertySetId { get; set; }

        public virtual string Name { get; set; }

        public virtual ParentReferencingList<CustomProperty> CustomProperties { get; set; }
        #endregion Public properties

        #region Internal Properties
        /// <summary>
        /// The mapping binds this list, so when it is replaced the setter rebuilds
        /// CustomProperties. Without that, the wrapper would still point at the previous list.
        /// </summary>
        protected internal virtual IList<CustomProperty> InternalProperties
        {
            get => _internalProperties;
            set
            {
                _internalProperties = value;
                SetProxiedCollections();
            }
        }
        #endregion Internal Properties

        /// <summary>
        /// Unlike the property entity, only the id is a signature property here; TenantId is not
        /// included.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] { GetType().GetProperty(nameof(CustomPropertySetId)) };
        }

        private void Initialise()
        {
            Name = string.Empty;
        }

        private void SetProxiedCollections()
        {
            CustomProperties = new ParentReferencingList<CustomProperty>(_internalProperties, this, "CustomPropertyId", "CustomPropertySet");
        }
    }
}
