/*
 * Entity for a file attached to a workflow document, holding descriptive fields here and the file
 * bytes in a separate WorkflowDocumentImage. The image is created on first access to DocumentBytes
 * or DocumentImage and linked back to this attachment, so both properties work on a new
 * attachment. CreateDate is set once, to UTC now.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Utils;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowDocumentAttachment : CRUDDomainObject<WorkflowDocumentAttachment>, IDeletableEntity
    {
        public WorkflowDocumentAttachment()
        {
            Initialise();
        }

        public virtual int Id { get; set; }
        public virtual WorkflowDocument Document { get; set; }
        public virtual string Description { get; set; }
        public virtual DateTime CreateDate { get; protected set; }
        public virtual string User { get; set; }
        public virtual string DocumentType { get; set; }

        public virtual byte[] Version { get; set; }

        protected internal virtual WorkflowDocumentImage Image { get; set; }

        public virtual byte[] DocumentBytes
        {
            get
            {
                CheckCreateImage();

                return Image.DocumentBytes;
            }
        }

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

                Image.Document = value;
            }
        }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] { GetType().GetProperty("Id") };
        }
        
        /// <summary>
        /// This creates an image only when none exists, so a loaded image is never replaced. It
        /// also sets the image's back-reference to this attachment.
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
            CreateDate = DateTime.UtcNow;
        }

        /// <summary>
        /// This sets only this attachment's Id to 0 and leaves the image's Id unchanged.
        /// </summary>
        public virtual void ResetId()
        {
            Id = 0;
        }
    }
}
