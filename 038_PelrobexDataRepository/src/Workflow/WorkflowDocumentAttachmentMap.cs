/*
 * Maps WorkflowDocumentAttachment onto WKFLOWATTACH as the one-to-one partner of its image. The
 * attachment shares the image's Id, and saving the attachment cascades to the image.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowDocumentAttachmentMap : ClassMap<WorkflowDocumentAttachment>
    {
        /// <summary>
        /// Attachment table - stores file attachments that may be associated with a document, 
        /// when we say document here - we mean a generic instance of a business transaction.
        /// </summary>
        public const string TABLE_ID = "WKFLOWATTACH";
        public const string FIELD_ID = "ID";
        public const string FIELD_DOCUMENT_ID = "DOCID";
        public const string FIELD_DESC = "DOCDESC";
        public const string FIELD_CREATE_DATE = "CREATED";
        public const string FIELD_USER_ID = "USERID";
        public const string FIELD_DOCUMENT_TYPE = "DOCTYPE";
        public const string FIELD_DOCUMENT = "DOCUMENT";
        public const string FIELD_VERSION = "VERSION";
        public const string FIELD_TENANTID = "TENANTID";

        public WorkflowDocumentAttachmentMap()
        {
            Table(TABLE_ID);

            // The foreign generator copies Id from the Image association at insert, so Image must
            // be set before saving. The entity creates it on the first access to DocumentBytes or
            // DocumentImage.
            Id(x => x.Id, FIELD_ID).GeneratedBy.Foreign("Image");

            References(x => x.Document)
                .Column(FIELD_DOCUMENT_ID);

            Map(x => x.Description)
                .Column(FIELD_DESC);

            Map(x => x.CreateDate)
                .Column(FIELD_CREATE_DATE);

            Map(x => x.User)
                .Column(FIELD_USER_ID)
                .Length(60);

            Map(x => x.DocumentType)
                .Column(FIELD_DOCUMENT_TYPE)
                .Length(50);

            // Image shares the ID column, and Not.Insert and Not.Update stop NHibernate from
            // writing that column twice, since the key mapping already writes it. Cascade.All
            // saves, updates and deletes the image with the attachment, and Unique keeps the link
            // one-to-one.
            References(x=>x.Image, FIELD_ID)
                .Cascade.All()
                .Not.Insert()
                .Not.Update()
                .Unique();

            Version(X => X.Version)
                .Column(FIELD_VERSION)
                .CustomSqlType("timestamp")
                .Generated.Always()
                .UnsavedValue(null)
                .Access.Property();

            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
