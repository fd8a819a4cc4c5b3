/*
 * A named, configurable property that belongs to a CustomPropertySet and owns a list of
 * CustomPropertyValue children. The raw list lives in InternalPropertyValues. CustomPropertyValues
 * is a ParentReferencingList wrapped around that list and is rebuilt whenever the list is
 * replaced.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    [Serializable]
    public class CustomProperty : CRUDDomainObject<CustomProperty>
    {
        private IList<CustomPropertyValue> _internalPropertyValues;

        public CustomProperty()
        {
            Initialise();
            InternalPropertyValues = new List<CustomPropertyValue>();
            SetProxiedCollections();
        } 

        public virtual int CustomPropertyId { get; set; }

        public virtual string Name { get; set; }

        public virtual string Configuration { get; set; }

        public virtual CustomPropertySet CustomPropertySet { get; set; }

        public virtual ParentReferencingList<CustomPropertyValue> CustomPropertyValues { get; set; }

        /// <summary>
        /// Replacing the list through this setter rebuilds the wrapper, so CustomPropertyValues
        /// never keeps pointing at a list that is no longer stored.
        /// </summary>
        protected internal virtual IList<CustomPropertyValue> InternalPropertyValues
        {
            get { return _internalPropertyValues; }
            set
            {
                _internalPropertyValues = value;
                SetProxiedCollections();
            }
        }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new List<PropertyInfo> { GetType().GetProperty("CustomPropertyId") };
        }

        private void SetProxiedCollections()
        {
            // The two names must match CustomPropertyValue's id property and its property that
            // refers back to CustomProperty.
            CustomPropertyValues = new ParentReferencingList<CustomPropertyValue>(_internalPropertyValues, this, "CustomPropertyValueId", "CustomProperty");
        }

        private void Initialise()
        {
            Name = string.Empty;
            Configuration = string.Empty;
        }
    }
}
