/*
 * One value of a CustomProperty held for a WebUser, identified by CustomPropertyValueId.
 * CustomProperty's wrapper list refers to this type's CustomPropertyValueId and CustomProperty
 * properties by name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    [Serializable]
    public class CustomPropertyValue : CRUDDomainObject<CustomPropertyValue>
    {
        public virtual int CustomPropertyValueId { get; set; }

        public virtual string Value { get; set; }

        public virtual CustomProperty CustomProperty { get; set; }

        public virtual WebUser WebUser { get; set; }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new List<PropertyInfo> { GetType().GetProperty("CustomPropertyValueId") };
        }
    }
}
