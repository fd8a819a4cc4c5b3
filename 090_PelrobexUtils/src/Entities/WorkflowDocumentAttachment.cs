using System;
using System.Collections.Generic;
using Pelrobex.Utils.OM;
using System.Reflection;
using System.IO;

namespace Pelrobex.Utils.Entities
{
    /// <summary>
    /// Attachment details; the file content lives in a separate WorkflowDocumentImage that is
    /// created on first access.
    /// </summary>
    public class WorkflowDocumentAttachment : CRUDDomainObject<WorkflowDocumentAttachment>, IDeletableEntity
    {
        public WorkflowDocumentAttachment ()
        {
            Initialise();
        }

        /// <summary>
        /// Unique Id of the attachment document
        /// </summary>
        public virtual int Id { get; set; }
        /// <summary>
        /// Document this attachment is connected to
        /// </summary>
        public virtual WorkflowDocument Document { get; set; }
        /// <summary>
        /// Optional description of the attachment document
        /// </summary>
        public virtual string Description { get; set; }
        /// <summary>
        /// Datetime the document was created
        /// </summary>
        public virtual DateTime CreateDate { get; protected set; }
        /// <summary>
        /// Person that created the document, or if it was attached by the system don't fill in
        /// </summary>
        public virtual string User { get; set; }
        /// <summary>
        /// Type of document, such as jpg, doc, docx, pdf, etc
        /// </summary>
        public virtual string DocumentType { get; set; }

        public virtual byte[] Version { get; set; }

        /// <summary>
        /// Image document. Internal member, access using methods DocumentBytes and DocumentImage
        /// </summary>
        protected internal virtual WorkflowDocumentImage Image { get; set; }
		
		/// <summary>
        /// Image of the document
        /// </summary>
        public virtual byte[] DocumentBytes {
            get
            {
                // Reading the bytes of an attachment that has no image creates one, so the result
                // is an empty array, not null.
                CheckCreateImage();
                return Image.DocumentBytes;
            }
        }

        /// <summary>
        /// Image of the document
        /// </summary>
        public virtual Stream DocumentImage
        {
            get
            {
                CheckCreateImage();
                return Image.Document;
            }
            set
            {
                CheckCreateImage();
                // The image copies the content into its own byte array, so the caller keeps
                // ownership of the stream it passes.
                Image.Document = value;
            }
        }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new PropertyInfo[] { GetType().GetProperty("Id") };
        }

        /// <summary>
        /// Creates the image lazily and sets its back-reference to this attachment.
        /// </summary>
        private void CheckCreateImage()
        {
            if (Image == null)
            {
                Image = new WorkflowDocumentImage();
                Image.WorkflowDocumentAttachment = this;
            }
        }

        private void Initialise()
        {
            // CreateDate has a protected setter; in this class it is set only here.
            CreateDate = DateTime.UtcNow;
        }
        public virtual void ResetId()
        {
            this.Id = 0;
        }
    }
}
