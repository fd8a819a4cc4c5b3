using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// Used for downloading a system for the first time.
    /// All meta data is derived from the source system.
    /// Different types of import are supported.
    /// Arguments regarding any options specifying the type of import are stored here.
    /// </summary>
    [DataContract]
    public class SystemImport : IEnumerable<RecordAttributes>, ICloneable
    {
        private Enum _impType;

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemImport"/> class.
        /// </summary>
        /// <param name="importId">The unique identifier.</param>
        /// <param name="name">The name.</param>
        /// <param name="opsSupported">The ops supported.</param>
        public SystemImport(string importId, string name, eERPUpdateOperation opsSupported)
        {
            // Clone copies entries from _options and so needs it non-null. The Options setter
            // accepts any value, including null.
            _options = new Dictionary<string, string>();
            Id = importId;
            Name = name;
            UpdateOperations = opsSupported;
            Records = new List<RecordAttributes>();
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the update operations.
        /// </summary>
        /// <value>
        /// The update operations.
        /// </value>
        [DataMember]
        public eERPUpdateOperation UpdateOperations { get; set; }

        private IDictionary<string, string> _options;
        /// <summary>
        /// Gets or sets the options.
        /// </summary>
        /// <value>
        /// The options.
        /// </value>
        [DataMember]
        public IDictionary<string, string> Options
        {
            get { return _options; }
            set { _options = value; }
        }

        #region Records
        /// <summary>
        /// Order matters: the indexer's setter keeps a new record ahead of its existing children.
        /// </summary>
        [DataMember]
        public List<RecordAttributes> Records { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="RecordAttributes"/> with the specified identifier.
        /// </summary>
        /// <value>
        /// The <see cref="RecordAttributes"/>.
        /// </value>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException"></exception>
        public RecordAttributes this[string id]
        {
            get
            {
                foreach (RecordAttributes recAttribs in Records)
                {
                    // The first record whose Id equals the key wins, using ordinal string
                    // equality.
                    if (recAttribs.Id == id)
                    {
                        return recAttribs;
                    }
                }
                throw new ArgumentException(string.Format(ConnectorsRsrc.SYS_IMPORT_INVALID_RECORD, id));
            }
            // An existing Id is replaced in place. The stored record is value as given; its own Id
            // is not compared with id.
            set
            {
                // Value will overwrite id
                for (int pos = 0; pos < Records.Count; pos++)
                {
                    if (Records[pos].Id == id)
                    {
                        Records[pos] = value;
                        return;
                    }
                }

                // or just add the value
                if (value.ParentId == string.Empty)
                {
                    Records.Insert(0, value);
                }
                else
                {
                    // Insert before first child of this record
                    for (int pos = 0; pos < Records.Count; pos++)
                    {
                        // With Records [B (parent "A")], setting this["A"] inserts A at index 0,
                        // ahead of B.
                        if (Records[pos].ParentId == id)
                        {
                            Records.Insert(pos, value);
                            return;
                        }
                    }
                    Records.Add(value);
                }

            }
        }
        #endregion

        #region Utility methods
        /// <summary>
        /// Return string in the format:
        /// {Record Id} - {Description} - {Mandatory}
        /// {Field Id} - {Description} - {WriteBack}.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format("{0} - {1} - {2}", Id, Name, UpdateOperations));
            foreach (RecordAttributes recAttribs in Records)
            {
                sb.AppendLine(string.Format("  {0} - {1} - {2}", recAttribs.Id, recAttribs.Description, recAttribs.Mandatory));
                foreach (FieldAttributes fldAttribs in recAttribs.Fields)
                {
                    sb.AppendLine(string.Format("    {0} - {1} - {2}", fldAttribs.Id, fldAttribs.Description, fldAttribs.IsWriteBack));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Indicates whether there is a record attribute with the specified name.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>
        ///   <c>true</c> if the specified identifier exists; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(string id)
        {
            foreach (RecordAttributes recAttribs in Records)
            {
                if (recAttribs.Id == id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds the specified record attribs.
        /// </summary>
        /// <param name="recordAttribs">The record attribs.</param>
        /// <exception cref="System.ArgumentNullException">recordAttribs</exception>
        /// <exception cref="ArgumentException"></exception>
        public void Add(RecordAttributes recordAttribs)
        {
            ExceptionExtensions.Check<ArgumentNullException>(recordAttribs != null, "recordAttribs");
            // Add rejects a null record and an Id that is already present. It appends without the
            // parent-before-child ordering the indexer applies.
            ExceptionExtensions.Check<ArgumentException>(!Contains(recordAttribs.Id), string.Format(ConnectorsRsrc.SYS_IMPORT_DUPLICATE_REC_ATTRIB, recordAttribs.Id));

            this.Records.Add(recordAttribs);
        }

        /// <summary>
        /// Removes the specified RecordAttributes instance identified by name and removeChildren.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="removeChildren">if set to <c>true</c> [remove children].</param>
        /// <returns>true if successfully removed, false if not found.</returns>
        public bool Remove(string id, bool removeChildren)
        {
            // Only the first record with this Id is removed, together with its descendants when
            // requested.
            List<int> idxs = new List<int>();
            for (int pos = 0; pos < Records.Count; pos++)
            {
                if (Records[pos].Id == id)
                {
                    if (removeChildren)
                    {
                        // The descendant indexes replace the list; the record's own index is added
                        // after them.
                        idxs = RemoveRecursive(id);
                    }
                    idxs.Add(pos);
                    int cnt = idxs.Count;
                    if (cnt > 1)
                    {
                        // Removal runs from the highest index down so earlier removals do not
                        // shift later ones. Indexes [3, 1, 4] are removed as 4, 3, 1.
                        idxs.Sort();
                        idxs.Reverse();
                    }
                    for (int idx = 0; idx < cnt; idx++)
                    {
                        Records.RemoveAt(idxs[idx]);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the indexes of all descendants depth-first without removing anything. ParentId
        /// links must not form a cycle, or the recursion never ends.
        /// </summary>
        private List<int> RemoveRecursive(string parentId)
        {
            List<int> childIndexes = new List<int>();
            for (int pos = 0; pos < Records.Count; pos++)
            {
                RecordAttributes recAttribs = Records[pos];
                if (recAttribs.ParentId == parentId)
                {
                    childIndexes.Add(pos);
                    childIndexes.AddRange(RemoveRecursive(recAttribs.Id));
                }
            }
            return childIndexes;
        }

        #endregion

        #region IEnumerable implementation
        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection.
        /// </returns>
        IEnumerator<RecordAttributes> IEnumerable<RecordAttributes>.GetEnumerator()
        {
            // The count is read once. Records added during enumeration are not yielded, and
            // removing records makes Records[i] throw.
            int recordCnt = Records.Count;
            for (int i = 0; i < recordCnt; i++)
            {
                yield return Records[i];
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            int recordCnt = Records.Count;
            for (int i = 0; i < recordCnt; i++)
            {
                yield return Records[i];
            }
        }
        #endregion

        #region Clone
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            // Records are copied through their own Clone, and the copies go through Add, so Add's
            // duplicate-Id check applies to the copy. Option entries are copied into the new
            // instance's dictionary.
            SystemImport sysImport = new SystemImport(this.Id, this.Name, this.UpdateOperations);

            foreach (var item in _options.Keys)
            {
                sysImport.Options.Add(item, _options[item]);
            }

            foreach (RecordAttributes item in this.Records)
            {
                sysImport.Add((RecordAttributes)item.Clone());
            }

            return sysImport;
        }
        #endregion
    }
}
