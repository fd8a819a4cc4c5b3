/*
 * Maps WorkflowDocument onto WKFLOWDOC with Fluent NHibernate. The mapping covers an identity key
 * and the XML body through NHibernate's XmlDocType. It links the document to its instance and
 * definition, and optionally to a rule and to matched documents. Notes and attachments are child
 * bags whose rows own the link. A database timestamp is used for optimistic locking.
 */
using FluentNHibernate.Mapping;
using NHibernate.Type;
using System;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowDocumentMap : ClassMap<WorkflowDocument>
    {
        public const String TABLE_ID               = "WKFLOWDOC";
        public const String FIELD_ID               = "ID";
        public const String FIELD_NATURAL_ID       = "NATURALID";
        public const String FIELD_XML_DOC          = "DOCUMENT";
        public const String FIELD_WORKFLOW_ID      = "WKFLOWDEFID";
        public const String FIELD_WKFLOW_RULE_ID   = "WKFLOWRULEID";
        public const String FIELD_INSTANCE_ID      = "INSTANCEID";
        public const String FIELD_STATUS           = "STATUS";
        public const String FIELD_CREATED          = "CREATED";
        public const String FIELD_USERID           = "USERID";
        public const String FIELD_UPDATED          = "UPDATED";
        public const String FIELD_UPDATE_USER      = "UPDATEDBY";
        public const String FIELD_POSTED           = "POSTED";
        public const String FIELD_MATCH_STATUS     = "MATCHSTATUS";
        public const String FIELD_MATCH_FROM_DOC   = "MATCHFROMDOC";
        public const String FIELD_MATCH_TO_DOC     = "MATCHTODOC";
        public const String FIELD_VERSION          = "VERSION";
        public const String FIELD_TENANTID         = "TENANTID";


        public WorkflowDocumentMap()
        {
            Table(TABLE_ID);

            Id(              x => x.Id,                FIELD_ID).Unique().GeneratedBy.Identity();
            Map(             x => x.NaturalId,         FIELD_NATURAL_ID ).Column(FIELD_NATURAL_ID).Length(60);
            // XmlDocType reads and writes an XmlDocument, so Document must hold that type rather
            // than a string.
            Map(             x => x.Document,          FIELD_XML_DOC    ).Column(FIELD_XML_DOC).CustomType<XmlDocType>();
            References(      x => x.Instance,          FIELD_INSTANCE_ID);
            References(      x => x.Definition,        FIELD_WORKFLOW_ID);
            References(      x => x.WorkflowRule,      FIELD_WKFLOW_RULE_ID).Nullable();
            Map(             x => x.Status,            FIELD_STATUS     ).Column(FIELD_STATUS);
            Map(             x => x.Created,           FIELD_CREATED    ).Column(FIELD_CREATED);
            Map(             x => x.UserId,            FIELD_USERID     ).Column(FIELD_USERID).Length(60);
            Map(             x => x.Updated,           FIELD_UPDATED    ).Column(FIELD_UPDATED);
            Map(             x => x.UpdatedBy,         FIELD_UPDATE_USER).Column(FIELD_UPDATE_USER).Length(60);
            Map(             x => x.Posted,            FIELD_POSTED     ).Column(FIELD_POSTED);
            Map(             x => x.MatchingStatus,    FIELD_MATCH_STATUS).Column(FIELD_MATCH_STATUS);
            // NotFound.Ignore loads a link whose target row is gone as null instead of throwing;
            // MatchingToDocument below does the same.
            References(      x => x.MatchingFromDocument, FIELD_MATCH_FROM_DOC).Nullable().NotFound.Ignore();
            References(      x => x.MatchingToDocument, FIELD_MATCH_TO_DOC    ).Nullable().NotFound.Ignore();

            // Inverse leaves DOCID to each note's own Document reference, so a note added to this
            // bag must also have its Document set. AllDeleteOrphan also deletes any note dropped
            // from the bag.
            HasMany(x => x.InternalNotes).AsBag().KeyColumn("DOCID").Table("WKFLOWNOTES").Inverse().Cascade.AllDeleteOrphan();
            HasMany(x => x.InternalAttachments).AsBag().KeyColumn("DOCID").Table("WKFLOWATTACH").Inverse().Cascade.AllDeleteOrphan();

            // The database sets VERSION on each insert and update, and NHibernate rereads it. The
            // undefined unsaved value leaves the saved-or-new decision to Id.
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue("undefined").Access.Property().CustomSqlType("timestamp");
            // Each UPDATE lists only the changed columns, and the version lock makes a stale copy
            // fail instead of overwriting newer data.
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
