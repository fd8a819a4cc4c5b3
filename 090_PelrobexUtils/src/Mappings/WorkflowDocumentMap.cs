/*
 * Maps WorkflowDocument entities to WKFLOWDOC, linking each document to its workflow instance and
 * definition, to an optional rule, and to the documents it was matched from and to. The XML
 * payload is stored through NHibernate's XmlDocType. Notes and attachments are one-to-many bags
 * keyed on DOCID in their own tables. Saving or deleting a document cascades to those children,
 * and VERSION provides optimistic locking.
 */
using FluentNHibernate.Mapping;
using NHibernate.Type;
using Pelrobex.Utils.Entities;
using System;

namespace Pelrobex.Utils.Mappings
{
    public class WorkflowDocumentMap : ClassMap<WorkflowDocument>
    {
        public const string TABLE_ID = "WKFLOWDOC";
        public const string FIELD_ID = "ID";
        public const string FIELD_NATURAL_ID = "NATURALID";
        public const string FIELD_XML_DOC = "DOCUMENT";
        public const string FIELD_WORKFLOW_ID = "WKFLOWDEFID";
        public const string FIELD_WKFLOW_RULE_ID = "WKFLOWRULEID";
        public const string FIELD_INSTANCE_ID = "INSTANCEID";
        public const string FIELD_STATUS = "STATUS";
        public const string FIELD_CREATED = "CREATED";
        public const string FIELD_USERID = "USERID";
        public const string FIELD_UPDATED = "UPDATED";
        public const string FIELD_UPDATE_USER = "UPDATEDBY";
        public const string FIELD_POSTED = "POSTED";
        public const string FIELD_MATCH_STATUS = "MATCHSTATUS";
        public const string FIELD_MATCH_FROM_DOC = "MATCHFROMDOC";
        public const string FIELD_MATCH_TO_DOC = "MATCHTODOC";
        public const string FIELD_VERSION = "VERSION";

        public WorkflowDocumentMap()
        {
            Table(TABLE_ID);

            // With Identity the database sets Id on insert, so NHibernate runs the INSERT as soon
            // as the document is saved in order to learn the key.
            Id(x => x.Id, FIELD_ID).Unique().GeneratedBy.Identity();
            Map(x => x.NaturalId).Column(FIELD_NATURAL_ID).Length(60);
            Map(x => x.Document).Column(FIELD_XML_DOC).CustomType<XmlDocType>();
            References(x => x.Instance).Column(FIELD_INSTANCE_ID);
            References(x => x.Definition).Column(FIELD_WORKFLOW_ID);
            References(x => x.WorkflowRule).Column(FIELD_WKFLOW_RULE_ID).Nullable();
            Map(x => x.Status).Column(FIELD_STATUS);
            Map(x => x.Created).Column(FIELD_CREATED);
            Map(x => x.UserId).Column(FIELD_USERID).Length(60);
            Map(x => x.Updated).Column(FIELD_UPDATED);
            Map(x => x.UpdatedBy).Column(FIELD_UPDATE_USER).Length(60);
            Map(x => x.Posted).Column(FIELD_POSTED);
            Map(x => x.MatchingStatus).Column(FIELD_MATCH_STATUS);
            // NotFound.Ignore loads a dangling match reference as null instead of throwing, so a
            // match document missing from WKFLOWDOC does not stop this one loading.
            References(x => x.MatchingFromDocument).Column(FIELD_MATCH_FROM_DOC).Nullable().NotFound.Ignore();
            References(x => x.MatchingToDocument).Column(FIELD_MATCH_TO_DOC).Nullable().NotFound.Ignore();
            // Inverse leaves writing DOCID to each WorkflowNote's own Document reference, so a
            // note must point at this document as well as sit in the bag. AllDeleteOrphan deletes
            // a note once it is removed from the bag.
            HasMany(x => x.InternalNotes).AsBag().KeyColumn("DOCID").Table("WKFLOWNOTES").Cascade.AllDeleteOrphan().Inverse();
            HasMany(x => x.InternalAttachments).AsBag().KeyColumn("DOCID").Table("WKFLOWATTACH").Cascade.AllDeleteOrphan().Inverse();
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");
            DynamicUpdate();
            OptimisticLock.Version();   //split OCC to only lock on Workflow, not all update cols
        }
    }
}
