/*
 * Maps WorkflowNote entities to WKFLOWNOTES, the table that WorkflowDocumentMap's notes bag reads
 * through DOCID. Each note holds its document, time, user and text, with a database identity key
 * and a generated VERSION timestamp.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Utils.Entities;
using System;

namespace Pelrobex.Utils.Mappings
{
    public class WorkflowNoteMap : ClassMap<WorkflowNote>
    {
        public const string TABLE_ID = "WKFLOWNOTES";
        public const string FIELD_ID = "ID";
        public const string FIELD_DOCUMENT_ID = "DOCID";
        public const string FIELD_TIMESTAMP = "TIMESTAMP";
        public const string FIELD_USERID = "USERID";
        public const string FIELD_NOTE = "NOTE";
        public const string FIELD_VERSION = "VERSION";

        public WorkflowNoteMap()
        {
            Table(TABLE_ID);

            // UnsavedValue(0) marks a note whose Id is still 0 as new, so SaveOrUpdate inserts it
            // and the database assigns the identity.
            Id(x => x.Id, FIELD_ID).Unique().UnsavedValue(0).GeneratedBy.Identity();
            // This reference writes DOCID, since the document's notes bag is inverse.
            References(x => x.Document).Column(FIELD_DOCUMENT_ID);
            Map(x => x.TimeStamp).Column(FIELD_TIMESTAMP);
            Map(x => x.UserId).Column(FIELD_USERID);
            Map(x => x.Note).Column(FIELD_NOTE);
            // use SQL2005 Timestamp as a Version id, for optimistic locking
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");
            DynamicUpdate();
            OptimisticLock.Version();   //split OCC to only lock on Workflow, not all update cols
        }
    }
}
