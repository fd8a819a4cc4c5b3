/*
 * Data-contract pair of a constraint type and its value, both serialised as data members.
 */
using System;
using System.Runtime.Serialization;
using Pelrobex.Resources;

namespace Pelrobex.Utils.Entities.JsonObjects
{
    [DataContract]
    public class CustomPropertyConstraint
    {

        [DataMember]
        public CustomPropertyConstraintType Type { get; set; }
        [DataMember]
        public string Value { get; set; }
    }
}
