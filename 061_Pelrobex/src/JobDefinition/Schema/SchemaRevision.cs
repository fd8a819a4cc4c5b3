#region Using Directives

using System;
using System.Collections.Generic;


#endregion Using Directives

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// Provides a definition for a schema revision
    /// </summary>
    public class SchemaRevision
    {

        public SchemaRevisionType Type { get; set; }
        public string RecordId { get; set; }
        public string ParentId { get; set; }
        public string FieldName { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// The match key of the record the revision is about (see <see cref="SchemaRecord.MatchKey"/>).
        /// </summary>
        public string MatchKey { get; set; }

        /// <summary>
        /// A revision that removes a field or a record, as RevisionList counts them.
        /// </summary>
        public bool IsDestructive => Type == SchemaRevisionType.DeleteField || Type == SchemaRevisionType.DeleteRecord;

       public SchemaRevision(SchemaRevisionType type)
        {
            Type = type;
        }

    }


    /// <summary>
    /// Splits out the result of the differencing operation
    /// </summary>
    public class SchemaDifferenceResult
    {

        /// <summary>
        /// The order is constructive first, then new records, then destructive, so additions come
        /// before removals. Each call returns a new list.
        /// </summary>
        public List<SchemaRevision> Merged()
        {
            List<SchemaRevision> merge = new List<SchemaRevision>(Constructive);
            merge.AddRange(NewRecords);
            merge.AddRange(Destructive);
            return merge;
        }


        public List<SchemaRevision> Constructive { get; set; } = new List<SchemaRevision>();
        public List<SchemaRevision> Destructive { get; set; } = new List<SchemaRevision>();
        public List<SchemaRevision> NewRecords { get; set; } = new List<SchemaRevision>();
        /// <summary>
        /// The revisions in detection order, as the snapshot difference detector reports them.
        /// </summary>
        public List<SchemaRevision> Revisions { get; set; } = new List<SchemaRevision>();
    }

}
