using FluentNHibernate.Mapping;
using Pelrobex.Utils.Entities;
using System;

namespace Pelrobex.Utils.Mappings
{
    /// <summary>
    /// Holds the image bytes for one attachment, in a table of its own.
    /// </summary>
    public class WorkflowDocumentImageMap : ClassMap<WorkflowDocumentImage>
    {
        public const string TABLE_ID = "WKFLOWIMAGE";
        public const string FIELD_ID = "ID";
        public const string FIELD_IMAGE = "IMAGE";
        public const string FIELD_VERSION = "VERSION";
        
        public WorkflowDocumentImageMap()
        {
            Table(TABLE_ID);

            Id(x => x.Id, FIELD_ID).GeneratedBy.Identity();
            // int.MaxValue length makes this an unbounded binary column, so large images fit.
            Map(x => x.DocumentBytes).Column(FIELD_IMAGE).Length(int.MaxValue);
            // One-to-one through the shared primary key. The image is written first and the
            // attachment takes its key, so the image is not constrained to the attachment.
            HasOne(x => x.WorkflowDocumentAttachment);
            //Version Column added to prevent Optimisitic Lock issues on Oracle DB (possibly due to not having a Timestamp field in DB)
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");
            DynamicUpdate();
            OptimisticLock.Version();   //split OCC to only lock on Workflow, not all update cols
        }
    }
}
