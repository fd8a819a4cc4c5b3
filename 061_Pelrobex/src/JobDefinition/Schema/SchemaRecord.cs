#region Using Directives
using System;
using System.Collections.Generic;


#endregion Using Directives

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// Defines the minimum information required to reconstruct a  representation for
    /// record recovered from a hierarchical input such as Json or XML. 
    /// The ParentRecordId links the SchemaRecord to its parent in instances where record depth
    /// exceeds 1, for example, in the case of the xpath /record/subrec, etc.
    /// These are discovered by a SchemaReader and are used to derive revisions that will
    /// reshape an existing schema
    /// </summary>
    public class SchemaRecord
    {

        /// <summary>
        /// Identifies the record
        /// </summary>
        public string RecordId { get; set; }

        /// <summary>
        /// Identifies the parent record for this record, for hierarchical JSON or XML input, otherwise empty string.
        /// </summary>
        public string ParentRecordId { get; set; } = string.Empty;

        /// <summary>
        /// Identifies the OnChange field value, if any. That is, the value observed on the field that
        /// defines the change boundary for this record. Defaults to null.
        /// </summary>
        public string OnChangeFieldValue { get; set; }

        /// <summary>
        /// JSON path of this record within the source document (e.g. "/snapshot"
        /// for the root, "/snapshot/response/data" for a child record). Used by
        /// the LLM projection layer to reason about record ancestry by path
        /// prefix. For flat inputs that have no document path the value stays
        /// null.
        /// </summary>
        public string JsonPath { get; set; }

        /// <summary>
        /// Identifies the record across detections (its source path), independent of the record id.
        /// </summary>
        public string MatchKey { get; set; }

        /// <summary>
        /// Attributes the source gives the record, copied onto the definition record as they are.
        /// </summary>
        public Dictionary<string, string> SourceAttributes { get; set; }

        /// <summary>
        /// Per-input-record counts of records emitted under this record. For
        /// record 0 this is a single-element list equal to the canonical sample
        /// count. For child records this is the in-order list of per-record
        /// counts that JSON tabular-read observed. Null for flat input.
        /// </summary>
        public List<int> ObservedCounts { get; set; }

        /// <summary>
        /// True when JSON tabular-read identified multiple JSON sibling arrays
        /// at this record's path, implying that the input has more than one
        /// distinct child record type. False otherwise. Always false for flat input.
        /// </summary>
        public bool ChildCandidate { get; set; }

        /// <summary>
        /// True when the JSON tabular-read pivot inference fired against this
        /// record (count of distinct scalar-key paths exceeded the configured
        /// threshold). Suggests that the record body could be a map of scalar
        /// key to scalar value rather than a wide tabular schema. Always false
        /// for flat input.
        /// </summary>
        public bool PivotCandidate { get; set; }

        /// <summary>
        /// When PivotCandidate is true, the count of distinct scalar-key paths
        /// observed at this record's path. Zero otherwise.
        /// </summary>
        public int PivotMaxSeen { get; set; }

        /// <summary>
        /// A ordered list of field descriptors that define the fields in that record.
        /// </summary>
        public List<SchemaField> Fields { get; set; } = new List<SchemaField>();


        /// <summary>
        /// Unrdered indexer using ordinal postion. Note that is is likely to be poorly performant as it implemented as 
        /// a table scan. If this ordinal postion descriptor cannot be found, a null is returned.
        /// </summary>
        /// <param name="ordinal"></param>
        /// <returns></returns>
        public SchemaField FieldByOrdinal(int ordinal)
        {
            // Returns the first match in list order, or null when there is none. Duplicate
            // ordinals are not detected.
            return this.Fields.Find(f => f.Ordinal == ordinal);
        }

        /// <summary>
        /// Unrdered indexer using field name. Note that is is likely to be poorly performant as it implemented as 
        /// a table scan. An if this ordinal postion descriptor cannot be found, a null is returned
        /// </summary>
        public SchemaField FieldByName(string name)
        {
            // Uses ordinal, case-sensitive string comparison. A null name matches fields whose
            // Name is null.
            return this.Fields.Find(f => f.Name == name);
        }

        public bool HasField(string name)
        {
            return this.Fields.Exists(f => f.Name == name);
        }

        /// <summary>
        /// REturns a count of the fields
        /// </summary>
        public int FieldCount()
        {
            return Fields.Count;
        }



        /// <summary>
        /// Sorts the fields into ordinal sequence.
        /// </summary>
        public void SortByOrdinal()
        {
            // List.Sort is not stable, so fields that share an ordinal may swap places.
            Fields.Sort((a,b) => a.Ordinal.CompareTo(b.Ordinal));
        }




    }

}
