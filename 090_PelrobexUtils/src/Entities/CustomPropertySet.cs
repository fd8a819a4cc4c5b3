/*
 * A named group of CustomProperty entities, identified by CustomPropertySetId. The constructor
 * sets Name to empty and installs an empty backing list. Every assignment to InternalProperties
 * rebuilds CustomProperties as a ParentReferencingList over the new list, with this set as parent.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    [Serializable]
    public class CustomPropertySet : CRUDDomainObject<CustomPropertySet>
    {
        private IList<CustomProperty> _internalProperties;

        public CustomPropertySet()
        {
            Initialise();
            InternalProperties = new List<CustomProperty>();
            SetProxiedCollections();
        }

        public virtual int CustomPropertySetId { get; set; }

        public virtual string Name { get; set; }

        public virtual ParentReferencingList<CustomProperty> CustomProperties { get; set; }

        protected internal virtual IList<CustomProperty> InternalProperties
        {
            get { return _internalProperties; }
            set
            {
                _internalProperties = value;
                SetProxiedCollections();
            }
        }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new List<PropertyInfo> { GetType().GetProperty("CustomPropertySetId") };
        }

        private void Initialise()
        {
            Name = string.Empty;
        }

        private void SetProxiedCollections()
        {
            // "CustomPropertyId" and "CustomPropertySet" are the names of properties on
            // CustomProperty: its id and its reference back to the set. Renaming either property
            // means changing these strings.
            CustomProperties = new ParentReferencingList<CustomProperty>(_internalProperties, this, "CustomPropertyId", "CustomPropertySet");
        }
    }
}
