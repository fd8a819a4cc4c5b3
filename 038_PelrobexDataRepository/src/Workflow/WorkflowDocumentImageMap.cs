using FluentNHibernate.Mapping;
using System;

namespace Pelrobex.Data.Repository.Workflow
{
    /// <summary>
    /// Stores the raw bytes of a document image in its own table so loading a document does not
    /// pull the blob.
    /// </summary>
    public class WorkflowDocumentImageMap : ClassMap<WorkflowDocumentImage>
    {
        public const String TABLE_ID = "WKFLOWIMAGE";
        public const String FIELD_ID = "ID";
        public const String FIELD_IMAGE = "IMAGE";
        public const String FIELD_VERSION = "VERSION";
        public const String FIELD_TENANTID = "TENANTID";


        public WorkflowDocumentImageMap()
        {
            this.Table(TABLE_ID);

            Id(       x => x.Id,  FIELD_ID).GeneratedBy.Identity();
            // Length of Int32.MaxValue makes the schema use a large binary column instead of a
            // bounded one.
            Map(      x => x.DocumentBytes ).Column(FIELD_IMAGE).Length(Int32.MaxValue);

            // One-to-one: the image shares its primary key with the attachment row. The image is
            // written first and the attachment takes its key, so the image is not constrained.
            HasOne(x => x.WorkflowDocumentAttachment);
            
            // The database stamps VERSION on every write, so NHibernate reads it back after insert
            // and update; an unsaved entity is detected by the id, not by the version.
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue("undefined").Access.Property().CustomSqlType("timestamp");
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
