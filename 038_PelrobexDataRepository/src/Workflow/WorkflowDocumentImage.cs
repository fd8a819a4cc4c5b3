/*
 * Holds the raw bytes of one attachment and exposes them as a stream. The constructor starts with
 * an empty array, so the Document getter works before any content is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Utils;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowDocumentImage : CRUDDomainObject<WorkflowDocumentImage>, IDeletableEntity
    {
        public WorkflowDocumentImage()
        {
            DocumentBytes = new byte[] { };
        }

        public virtual int Id { get; set; }
        public virtual WorkflowDocumentAttachment WorkflowDocumentAttachment { get; set; }

        public virtual byte[] DocumentBytes { get; set; }

        public virtual byte[] Version { get; set; }

        public virtual Stream Document
        {
            get
            {
                // Each read returns a new stream at position 0 that wraps this array without
                // copying it.
                return new MemoryStream(DocumentBytes);
            }
            set
            {
                // ToArray copies the whole buffer regardless of Position, so a MemoryStream
                // already read to its end still yields all its bytes. Any other stream goes
                // through StreamUtil.ReadAllBytes.
                if (value is MemoryStream)
                    DocumentBytes = ((MemoryStream) value).ToArray();
                else
                    DocumentBytes = StreamUtil.ReadAllBytes(value);
            }
        }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] { GetType().GetProperty("Id") };
        }

        public virtual void ResetId()
        {
            Id = 0;
        }
    }
}
