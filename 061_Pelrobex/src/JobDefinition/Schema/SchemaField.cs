#region Using Directives

using System;
using System.Collections.Generic;


#endregion Using Directives

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// Provides a definition for a schema field. These are discovered by a SchemaReader
    /// and are used to derive revisions that will reshape an existing schema. The FieldId 
    /// and RecordId members are used to build a new PathId for the field. This path identifier 
    /// is used to map the field to an id in a target repository, essentially,
    /// the path identifier is a mapping that allows revision to update both the schema 
    /// and the content of the target.
    /// </summary>
    public class SchemaField
    {
        /// <summary>
        /// Name of the field in the source schema
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// The ordinal postion of the field with respect to its parent record.
        /// Note that since all field in a schema record are sorted into
        /// ordinal sequence (this is mandated by
        /// the schema reader), the ordinal position is a unique value.
        /// </summary>
        public int Ordinal
        {
            // Not checked for uniqueness here. ToSnapshot assigns 0, 1, 2… in field order.
            get;
            set;
        }

        /// <summary>
        /// A Dotnet or database friendly type. For example, System.Int64, sytem.string,
        /// system.datetime or varchar(30). The SchemaReader will attempt to 
        /// provide as much information as it can, however, not that it is the 
        /// ultimate responsibility of the repostory-specific TransformComposer 
        /// to ensure that the values are understandable and correct.
        /// </summary>
        public string DataType
        {
            // ToSnapshot always sets "string". ToLlmJson treats null as "string".
            get;
            set;
        }

        /// <summary>
        /// Identifies the change value if any. That is the input value
        /// associated with the row identifier in the source data. Defaults to null.
        /// </summary>
        public string OnChangeValue
        {
            get;
            set;
        }

        /// <summary>
        /// JSON path to this field within its source record. For JSON input, the
        /// value is the path through any intermediate single-value containers and
        /// object keys to the terminal scalar (e.g. "/snapshot/appDomain/message/text").
        /// For flat inputs (CSV/DSV) this is null and Name is the relevant identifier.
        /// Multi-value descents (anything that would land a sibling-expanded column)
        /// stop at the multi-value node and the field path points to it as a candidate
        /// child-record branch instead.
        /// </summary>
        public string SourcePath
        {
            // ToLlmJson uses this before Name to build each path row.
            get;
            set;
        }

        /// <summary>
        /// Repetition class for this field within its parent record context. For
        /// JSON input: ScalarSingle for P0 columns, ScalarMulti for P1 columns
        /// emitted by sibling-array descent. For flat inputs it should be left at
        /// the default null/empty meaning the field is treated as scalar single.
        /// </summary>
        public string Cardinality
        {
            // When this is empty, ToLlmJson derives the card value from IsNullable.
            get;
            set;
        }

        /// <summary>
        /// True when the source data did not provide a value for this field in
        /// at least one record and the column was nullable. False when JSON
        /// column collection has confirmed every observed record contained a
        /// value (every record has this path with a non-null value). For flat
        /// input this is left at the default false meaning not yet inferred.
        /// </summary>
        public bool IsNullable
        {
            get;
            set;
        }

        /// <summary>
        /// Up to three distinct non-null value samples captured from the source
        /// data, length-truncated. Populated by JSON tabular-read for every
        /// scalar single / scalar multi column. Null for flat input.
        /// </summary>
        /// <summary>
        /// Attributes the source gives the field, copied onto the definition field as they are.
        /// </summary>
        public Dictionary<string, string> SourceAttributes
        {
            get;
            set;
        }

        public List<string> SampleValues
        {
            get;
            set;
        }

        public SchemaField()
        {
        }
    }
}
