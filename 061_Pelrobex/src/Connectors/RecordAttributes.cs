using System; 
using System.Collections.Generic;
using System.Runtime.Serialization;
using Pelrobex.Utils;
using Convert = System.Convert;
using Pelrobex.Resources;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// Details the record level attributes for single a view in an import 
    /// </summary>
    [DataContract]
    public class RecordAttributes : ICloneable
    {
        private IDictionary<string, string> _attribs;

        /// <summary>
        /// Default initialiser for the RecordAttribute class
        /// </summary>
        public RecordAttributes()
        {
            // Every constructor leaves attributes and fields empty rather than null.
            _attribs = new Dictionary<string, string>();
            Fields = new List<FieldAttributes>();
        }

        /// <summary>
        /// Constructs an instance of the RecordAttribute class with the given Id, ParentId and Description, an empty attribute list and no fields
        /// </summary>
        /// <param name="id">The external id of the record e.g. transaction type</param>
        /// <param name="parentId">An optional field to associated this record with a parent view</param>
        /// <param name="description">An optional description of the record e.g. the friendly description of the transaction type</param>
        public RecordAttributes(string id, string parentId, string description)
            : this()
        {
            Id = id;
            ParentId = parentId;
            Description = description;
        }

        /// <summary>
        /// Gets or sets the Id of the view
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the Id of the parent this view is attached to. This value is optional can be null.
        /// </summary>
        [DataMember]
        public string ParentId { get; set; }

        /// <summary>
        /// Gets or sets the description of the view
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets whether the view is mandatory for this import type
        /// </summary>
        [DataMember]
        public bool Mandatory { get; set; }

        /// <summary>
        /// Gets or sets the attributes dictionary associated with the view
        /// </summary>
        [DataMember]
        public IDictionary<string, string> Attributes
        {
            get { return _attribs; }
            set { _attribs = value; }
        }

        /// <summary>
        /// Gets or sets the field attribute collection. This defines all the fields that are contained within this record
        /// </summary>
        [DataMember]
        public List<FieldAttributes> Fields { get; set; }

        /// <summary>
        /// Retrieves a FieldAttribute by its ID. If no such match is found an ArgumentException() is raised.
        /// </summary>
        /// <param name="id">The FieldAttribute ID to retrieve</param>
        /// <returns>The matching FieldAttribute</returns>
        /// <exception cref="ArgumentException">No field with the given ID exists</exception>
        public FieldAttributes this[string id]
        {
            // Unlike the document's import indexer, a missing id throws ArgumentException instead
            // of returning null.
            get
            {
                //get the associated field based on its external id
                foreach (FieldAttributes curField in Fields)
                {
                    //if there is a match return the fieldAttribute
                    if (curField.Id == id)
                        return curField;
                }
                throw new ArgumentException(string.Format(ConnectorsRsrc.REC_ATTRIBS_INVALID_FLD, id));
            }

            set
            {
                // Replaces the first field with this id in place, keeping its position, or appends
                // one. Unlike Add, this does not check the value's own Id against the key or
                // against other fields.
                for (int index = 0; index < Fields.Count; index++)
                {
                    if (Fields[index].Id == id)
                    {
                        Fields[index] = value;
                        return;
                    }
                }

                // or if we haven't found it lets look to add it
                Fields.Add(value);
            }
        }


        /// <summary>
        /// Checks whether the records contains the FieldAttributes matching the given field id
        /// </summary>
        /// <param name="id">the id to check for</param>
        /// <returns>false if the field does not exist in this record, true otherwise</returns>
        public bool Contains(string id)
        {
            try
            {
                foreach (var field in Fields)
                {
                    if (field.Id == id)
                        return true;
                }
                return false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Adds a FieldAttribute instance to the parent record instance
        /// </summary>
        /// <param name="fldAttributes">The field to add</param>
        /// <exception cref="ArgumentNullException">fldAttributes cannot be null</exception>
        /// <exception cref="ArgumentException">A field with the specified ID within fldAttributes is already present in the record attributes record</exception>
        public void Add(FieldAttributes fldAttributes)
        {
            // Null fields and duplicate ids are rejected, so fields added through here stay unique
            // by id.
            ExceptionExtensions.Check<ArgumentNullException>(fldAttributes != null, "fldAttributes");
            ExceptionExtensions.Check<ArgumentException>(!Contains(fldAttributes.Id), string.Format(ConnectorsRsrc.REC_ATTRIBS_DUPLICATE_FLD, fldAttributes.Id));

            Fields.Add(fldAttributes);
        }

        /// <summary>
        /// Removes a field from the record with the matching id
        /// </summary>
        /// <param name="id">The ID of the field to remove</param>
        /// <returns>True if the field was removed, false if not found</returns>
        public bool Remove(string id)
        {
            // Only the first matching field is removed.
            for (int index = 0; index < Fields.Count; index++)
            {
                if (Fields[index].Id == id)
                {
                    Fields.RemoveAt(index);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Create a clone copy of this instance
        /// </summary>
        public object Clone()
        {
            // Deep copy: attributes go into a new dictionary and every field is cloned, so edits
            // to the copy never reach the original.
            var copy = new RecordAttributes();
            copy.Id = Id;
            copy.ParentId = ParentId;
            copy.Description = Description;
            copy.Mandatory = Mandatory;

            foreach (var key in _attribs.Keys)
                copy.Attributes.Add(key, _attribs[key]);

            foreach (var field in Fields)
                copy.Fields.Add((FieldAttributes)field.Clone());

            return copy;
        }
    }
}
