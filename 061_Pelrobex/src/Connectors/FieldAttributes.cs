using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Pelrobex.Resources;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// Contains the meta data definition for a field
    /// </summary>
    [DataContract]
    public class FieldAttributes : ICloneable
    {
        /// <summary>
        /// Starts empty. The Attributes setter replaces the dictionary itself instead of copying
        /// into it.
        /// </summary>
        private IDictionary<string, string> _attribs;

        /// <summary>
        /// Default initialiser for the FieldAttribute class
        /// </summary>
        public FieldAttributes()
        {
            // Defaults are empty attributes and string type. The other constructors chain here and
            // then override.
            _attribs = new Dictionary<string, string>();
            FieldType = IntManFieldTypeEnum.@string;
        }

        /// <summary>
        /// Constructs an instance of the FieldAttribute class with default FieldType of string and an empty attribute list
        /// </summary>
        /// <param name="id">The external id of the field</param>
        /// <param name="description">The description for the field</param>
        public FieldAttributes(string id, string description)
            : this()
        {
            Id = id;
            Description = description;
        }

        /// <summary>
        /// Constructs an instance of the FieldAttribute class with an empty attribute list
        /// </summary>
        /// <param name="id">The external id of the field</param>
        /// <param name="description">The description for the field</param>
        /// <param name="fieldType">The field type of the field e.g. string/decimal etc.</param>
        public FieldAttributes(string id, string description, IntManFieldTypeEnum fieldType)
            : this()
        {
            Id = id;
            Description = description;
            FieldType = fieldType;
        }

        /// <summary>
        /// Constructs an instance of the FieldAttribute class with an empty attribute list
        /// </summary>
        /// <param name="id">The external id of the field</param>
        /// <param name="description">The description for the field</param>
        /// <param name="fieldType">The field type of the field e.g. string/decimal etc.</param>
        /// <param name="group">The lookup group of the field e.g. lookup ID this maps to</param>
        public FieldAttributes(string id, string description, IntManFieldTypeEnum fieldType, string group)
            : this()
        {
            Id = id;
            Description = description;
            FieldType = fieldType;
            Group = group;
        }

        /// <summary>
        /// Gets or sets the ID of the field. This ID must be unique within its owning record
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the description of the field
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// This is the group that the field may belong to.
        /// We use this to define lookups e.g. split complex relationship nodes to list units of measure.
        /// </summary>
        [DataMember]
        public string Group { get; set; }

        /// <summary>
        /// This defines whether a field is a write back field e.g. can process information back to the import source
        /// </summary>
        [DataMember]
        public bool IsWriteBack { get; set; }

        /// <summary>
        /// Gets or sets the field type of the field e.g. string/decimal etc.
        /// </summary>
        [DataMember]
        public IntManFieldTypeEnum FieldType { get; set; }

        /// <summary>
        /// Gets or sets the dictionary whereby settings that are attached to the field can be stored
        /// </summary>
        [DataMember]
        public IDictionary<string, string> Attributes
        {
            get { return _attribs; }
            // The given dictionary is stored by reference, so later changes the caller makes to it
            // show through.
            set { _attribs = value; }
        }

        /// <summary>
        /// Create a clone copy of this instance
        /// </summary>
        /// <returns>The copy of this field</returns>
        public object Clone()
        {
            // Attributes are copied into the clone's own dictionary, so editing the clone's
            // attributes does not touch the original.
            var copy = new FieldAttributes(Id, Description, FieldType)
            {
                IsWriteBack = IsWriteBack,
                Group = Group
            };

            foreach (string key in _attribs.Keys)
                copy.Attributes.Add(key, _attribs[key]);

            return copy;
        }
    }
}
