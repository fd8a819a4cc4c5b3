/*
 * Describes one change to a record or field: its revision type, old and new names, hashes, record
 * and parent ids, field type, a message and free-form attributes. The detector and adapters create
 * these and hand them to propagation. Each instance is timestamped at construction and is
 * serialisable.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition
{
    [Serializable]
    public class RecordRevision
    {
        /// <summary>
        /// Local time at construction; clones made with MemberwiseClone keep the original's
        /// timestamp.
        /// </summary>
        private readonly DateTime _timeStamp = DateTime.Now;

        public RecordRevision(RevisionType revType)
        {
            Message = string.Empty;
            RevisionType = revType;
            Attributes = new Dictionary<string, object>();
        }

        public RecordRevision(string fldName, string newFldName, RevisionType revType)
        {
            Message = string.Empty;
            FieldName = fldName;
            NewFieldName = newFldName;
            RevisionType = revType;
            Attributes = new Dictionary<string, object>();
        }

        public DateTime TimeStamp => _timeStamp;

        public string FieldHash { get; set; }

        public string FieldName { get; set; }

        public string NewFieldName { get; set; }

        public string RecordHash { get; set; }

        public string RecordId { get; set; }

        public string NewRecordId { get; set; }

        public string ParentId { get; set; }

        public string NewParentId { get; set; }

        public RevisionType RevisionType { get; set; }

        public IntManFieldTypeEnum FieldType { get; set; }

        public string NewRecordHash { get; set; }

        public string NewFieldHash { get; set; }

        public string Message { get; set; }

        public Dictionary<string, object> Attributes { get; private set; }


        /// <summary>
        /// Hides object's protected MemberwiseClone to make it public, and gives the clone its own
        /// Attributes dictionary. Adding or removing keys on a clone therefore leaves the original
        /// unchanged, although the stored values themselves are shared.
        /// </summary>
        public new RecordRevision MemberwiseClone()
        {
            var clone = (RecordRevision)base.MemberwiseClone();
            clone.Attributes = new Dictionary<string, object>(Attributes);
            return clone;
        }
    }
}
