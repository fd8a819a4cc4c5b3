/*
 * Entity for one business document moving through a workflow. It holds an XML body, its
 * definition, instance and current rule, a status, audit fields, matching links to other
 * documents, and child notes and attachments. Notes and Attachments are public wrappers around the
 * internal collections NHibernate maps, rebuilt each time an internal collection is assigned. Both
 * constructors run Initialise, so a new document starts Open, unposted, Unmatched, timestamped now
 * in UTC and with empty note and attachment lists.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowDocument : CRUDDomainObject<WorkflowDocument>, IDeletableEntity
    {
        private ICollection<WorkflowDocumentAttachment> _internalAttachments;
        private ICollection<WorkflowNote> _internalNotes;

        public WorkflowDocument()
        {
            Initialise();
        }

        public WorkflowDocument(ISessionBuilder sessionBuilder) : base(sessionBuilder)
        {
            Initialise();
        }

        public virtual int Id { get; protected set; }
        public virtual string NaturalId { get; set; }
        public virtual XmlDocument Document { get; set; }
        public virtual WorkflowDefinition Definition { get; set; }
        public virtual WorkflowInstance Instance { get; set; }
        public virtual WorkflowDocumentStatus Status { get; set; }
        public virtual WorkflowRule WorkflowRule { get; set; }
        public virtual DateTime Created { get; set; }
        public virtual string UserId { get; set; }
        public virtual DateTime Updated { get; set; }
        public virtual string UpdatedBy { get; set; }
        public virtual bool Posted { get; set; }
        public virtual DocumentMatchingStatus MatchingStatus { get; set; }
        /// <summary>
        /// These two properties link this document to other WorkflowDocument instances on either
        /// side of a match.
        /// </summary>
        public virtual WorkflowDocument MatchingFromDocument { get; set; }
        public virtual WorkflowDocument MatchingToDocument { get; set; }
        public virtual Pelrobex.Utils.OM.ParentReferencingCollection<WorkflowNote> Notes { get; protected set; }
        public virtual Pelrobex.Utils.OM.ParentReferencingCollection<WorkflowDocumentAttachment> Attachments { get; protected set; }
        public virtual byte[] Version { get; set; }

        /// <summary>
        /// Assigning this property also replaces Notes, so when NHibernate loads a different
        /// collection, the wrapper is rebuilt around the loaded one.
        /// </summary>
        protected internal virtual ICollection<WorkflowNote> InternalNotes
        {
            get { return _internalNotes;  }
            set
            {
                _internalNotes = value;

                SetProxiedNoteCollection();
            }
        }
        protected internal virtual ICollection<WorkflowDocumentAttachment> InternalAttachments
        {
            get { return _internalAttachments; }
            set
            {
                _internalAttachments = value;

                SetProxiedAttachmentCollection();
            }
        }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] { GetType().GetProperty("Id") };
        }

        public override void Delete()
        {
            base.Delete();
        }

        private void SetProxiedNoteCollection()
        {
            // The wrapper receives this document as parent and the name of WorkflowNote.Document,
            // the child's back-reference property.
            Notes = new Pelrobex.Utils.OM.ParentReferencingCollection<WorkflowNote>(InternalNotes, this, 
                         nameof(WorkflowNote.Document));
        }

        private void SetProxiedAttachmentCollection()
        {
            Attachments = new Pelrobex.Utils.OM.ParentReferencingCollection<WorkflowDocumentAttachment>(InternalAttachments, this, 
                            nameof(WorkflowDocumentAttachment.Document));
        }

        private void Initialise()
        {
            Created = DateTime.UtcNow;
            Updated = DateTime.UtcNow;
            Status = WorkflowDocumentStatus.Open;
            Posted = false;
            MatchingStatus = DocumentMatchingStatus.Unmatched;

            // These assignments go through the property setters, which first build Notes and
            // Attachments. Assigning the fields directly would leave both wrappers null.
            InternalNotes = new List<WorkflowNote>();
            InternalAttachments = new List<WorkflowDocumentAttachment>();

        }

        /// <summary>
        /// Id has a protected setter, so this method is the only public way to change it, and it
        /// always sets Id to 0.
        /// </summary>
        public virtual void ResetId()
        {
            Id = 0;
        }
    }
}
