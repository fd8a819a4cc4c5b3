/*
 * Data-contract shape pairing a custom property type with the constraints that apply to it; both
 * members are serialised.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Pelrobex.Resources;

namespace Pelrobex.Utils.Entities.JsonObjects
{
    [DataContract]
    public class CustomPropertyConfiguration
    {
        [DataMember]
        public CustomPropertyType CustomPropertyType { get; set; }
        [DataMember]
        public IEnumerable<CustomPropertyConstraint> CustomPropertyConstraints { get; set; }
    }
}
