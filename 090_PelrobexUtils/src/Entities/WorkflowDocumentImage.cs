/*
 * Stores an attachment's image as a byte array and exposes it as a Stream, converting in each
 * direction on every access.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Utils.OM;
using System.Reflection;
using System.ServiceModel.Channels;
using FluentNHibernate.Mapping;

namespace Pelrobex.Utils.Entities
{
    public class WorkflowDocumentImage : CRUDDomainObject<WorkflowDocumentImage>, IDeletableEntity
    {
        public WorkflowDocumentImage ()
        {
            // Starting from an empty array means the Document getter always has bytes to wrap.
            DocumentBytes = new byte[] {};
        }
        /// <summary>
        /// Unique Id of the image
        /// </summary>
        public virtual int Id { get; set; }
        /// <summary>
        /// Attachment this image belongs to
        /// </summary>
        public virtual WorkflowDocumentAttachment WorkflowDocumentAttachment { get; set; }
        /// <summary>
        /// Image of the document
        /// </summary>
        public virtual byte[] DocumentBytes { get; set; }

        public virtual byte[] Version { get; set; }

		/// <summary>
        /// Image (mapped to byte[]) of the document
        /// </summary>
        public virtual Stream Document {
            get
            {
                // Each read returns a new stream over the current bytes, positioned at the start.
                return new MemoryStream(DocumentBytes);
            }
            set
            {
                // A MemoryStream is copied in full with ToArray, whatever its position; any other
                // stream is read through StreamUtil.ReadAllBytes.
                if (value is MemoryStream)
                    DocumentBytes = ((MemoryStream)value).ToArray();
                else
                    DocumentBytes = StreamUtil.ReadAllBytes(value);
            }
        }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new PropertyInfo[] { GetType().GetProperty("Id") };
        }
        public virtual void ResetId()
        {
            this.Id = 0;
        }
	}
}
