/*
 * Data-contract shapes that describe a custom property: its type plus a sequence of constraints,
 * where each constraint has a type and a value.
 */
using System.Collections.Generic;
using Pelrobex.Resources;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.Entities.JsonObjects
{
    /// <summary>
    /// A custom property configuration object
    /// </summary>
    [DataContract]
    public class CustomPropertyConfiguration
    {
        [DataMember]
        public CustomPropertyType CustomPropertyType { get; set; }
        /// <summary>
        /// Starts null until set. Because it is declared as IEnumerable, any collection can be
        /// assigned.
        /// </summary>
        [DataMember]
        public IEnumerable<CustomPropertyConstraint> CustomPropertyConstraints { get; set; }
    }

    /// <summary>
    /// A custom property constraint object
    /// </summary>
    [DataContract]
    public class CustomPropertyConstraint
    {
        [DataMember]
        public CustomPropertyConstraintType Type { get; set; }
        /// <summary>
        /// The value is kept as text, whatever the constraint type.
        /// </summary>
        [DataMember]
        public string Value { get; set; }
    }

}
