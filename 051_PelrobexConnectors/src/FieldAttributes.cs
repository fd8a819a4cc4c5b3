using System;
using System.Collections.Generic;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// A class that represents the configuration of a column in a record.
    /// </summary>
    public class FieldAttributes : ICloneable
    {
        /// <summary>
        /// Defaults to an empty dictionary but can be replaced through Attributes, including with
        /// null.
        /// </summary>
        private IDictionary<string, string> _attribs;

        /// <summary>
        /// Constructor initialises the interconfig.
        /// </summary>
        public FieldAttributes()
        {
            this._attribs = new Dictionary<string, string>();
            // A new field is Text unless a constructor or caller sets another type.
            this.FieldType = Resources.IntManFieldTypeEnum.eString;
        }

        /// <summary>
        /// Constructor initialises the interconfig.
        /// </summary>
        /// <param name="id">and id</param>
        /// <param name="description">column description</param>
        public FieldAttributes(string id,string description) : this()
        {
            this.Id = id;
            this.Description = description;
        }

        /// <summary>
        /// Constructor initialises the interconfig.
        /// </summary>
        /// <param name="id">and id</param>
        /// <param name="description">column description</param>
        /// <param name="fieldType"></param>
        public FieldAttributes(string id, string description, Resources.IntManFieldTypeEnum fieldType) : this()
        {
            this.Id = id;
            this.Description = description;
            this.FieldType = fieldType;
        }

        /// <summary>
        /// Constructor initialises the interconfig.
        /// </summary>
        /// <param name="id">and id</param>
        /// <param name="description">column description</param>
        /// <param name="fieldType"></param>
        /// <param name="group">group name</param>
        public FieldAttributes(string id, string description, Resources.IntManFieldTypeEnum fieldType, string group) : this()
        {
            this.Id = id;
            this.Description = description;
            this.FieldType = fieldType;
            this.Group = group;
        }

        /// <summary>
        /// id of this column.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Column name description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Optional group name, where fields are in different groups and have different duplicator values.
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// When true - the field is a write back field.
        /// </summary>
        public bool IsWriteBack { get; set; }
        
        public Resources.IntManFieldTypeEnum FieldType { get; set; }

        /// <summary>
        /// Attributes specific for I/O.
        /// </summary>
        public IDictionary<string, string> Attributes
        {
            get
            {
                return this._attribs;
            }
            set
            {
                this._attribs = value;
            }
        }

        /// <summary>
        /// Clones the existing field attributes.
        /// </summary>
        /// <returns>a new copy of the existing FieldAttributes</returns>
        public object Clone()
        {
            // IsWriteBack and Group are not constructor arguments, so they are copied separately
            // here.
            var f = new FieldAttributes(this.Id, this.Description,this.FieldType)
            {
                IsWriteBack = this.IsWriteBack,
                Group = this.Group
            };
            // Copies entries into the clone's own new dictionary, so adding or removing keys on
            // the clone does not affect this instance. The string values are shared. This throws
            // if Attributes has been set to null.
            foreach(string key in this._attribs.Keys)
            {
                f.Attributes.Add(key, this._attribs[key]);
            }

            return f;
        }
    }
}
