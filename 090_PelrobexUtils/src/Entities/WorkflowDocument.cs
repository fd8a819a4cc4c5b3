using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Utils.OM;
using System.Xml;
using Pelrobex.Resources;
using System.Reflection;
using FluentNHibernate.Mapping;

namespace Pelrobex.Utils.Entities
{
    /// <summary>
    /// Document passed through a workflow with its notes and attachments. Both constructors run
    /// Initialise, so a new instance is Open, unposted, unmatched and has empty collections.
    /// </summary>
    public class WorkflowDocument : CRUDDomainObject<WorkflowDocument>, IDeletableEntity
    {
        public WorkflowDocument():
            base()
        {
            Initialise();
        }

        public WorkflowDocument(ISessionBuilder sessionBuilder):
            base(sessionBuilder)
        {
            Initialise();
        }

        /// <summary>
        /// Unique Id of the document
        /// </summary>
        public virtual int Id { get; protected set; }
        /// <summary>
        /// A string id that is easier for humans to remember
        /// </summary>
        public virtual string NaturalId { get; set; }
        /// <summary>
        /// Xml document that is passed through the workflow process
        /// </summary>
        public virtual XmlDocument Document { get; set; }
        /// <summary>
        /// Definition this document was or is running through
        /// </summary>
        public virtual WorkflowDefinition Definition { get; set; }
        /// <summary>
        /// Instance of the workflow that this document is attached to.
        /// </summary>
        public virtual WorkflowInstance Instance { get; set; }
        /// <summary>
        /// Status of the document
        /// </summary>
        public virtual WorkflowDocumentStatus Status { get; set; }
        /// <summary>
        /// The rule currently being applied to the document
        /// </summary>
        public virtual WorkflowRule WorkflowRule { get; set; }
        /// <summary>
        /// Datetime the document started the workflow process
        /// </summary>
        public virtual DateTime Created { get; set; }
        /// <summary>
        /// The person that submitted the document
        /// </summary>
        public virtual string UserId { get; set; }        
        /// <summary>
        /// Datetime the document status was last updated
        /// </summary>
        public virtual DateTime Updated { get; set; }
        /// <summary>
        /// Person that last processed the document
        /// </summary>
        public virtual string UpdatedBy { get; set; }
        /// <summary>
        /// Whether this document has been posted
        /// </summary>
        public virtual bool Posted { get; set; }
        /// <summary>
        /// The matching outcome of the document 
        /// </summary>
        public virtual DocumentMatchingStatus MatchingStatus { get; set; }
        /// <summary>
        /// The document(s) that this document was used to match
        /// </summary>
        public virtual WorkflowDocument MatchingFromDocument { get; set; }
        /// <summary>
        /// The document that matched this document
        /// </summary>
        public virtual WorkflowDocument MatchingToDocument { get; set; }
        /// <summary>
        /// Notes attached to the document
        /// </summary>
        public virtual ParentReferencingCollection<WorkflowNote> Notes { get; protected set; }
        /// <summary>
        /// Attachments associated with the document, such as images or pdf.
        /// </summary>
        public virtual ParentReferencingCollection<WorkflowDocumentAttachment> Attachments { get; protected set; }

        public virtual byte[] Version { get; set; }

#region Internal Collection Properties
    
        /// <summary>
        /// The internal collection of Notes objects. This internal collection points to the external collection on the object
        /// </summary>
        protected internal virtual ICollection<WorkflowNote> InternalNotes
        {
            get { return _internalNotes; }
            // Every assignment rebuilds the Notes wrapper, so Notes always wraps the current
            // collection, including one NHibernate assigns on load.
            set
            {
                _internalNotes = value;
                SetProxiedNoteCollection();
            }
        }
    
        /// <summary>
        /// The internal collection of Attachments objects. This internal collection points to the external collection on the object
        /// </summary>
        protected internal virtual ICollection<WorkflowDocumentAttachment> InternalAttachments
        {
            get { return _internalAttachments; }
            // Same as InternalNotes: assigning here rebuilds Attachments over the new collection.
            set
            {
                _internalAttachments = value;
                SetProxiedAttachmentCollection();
            }
        }
        #endregion

        /// <summary>
        /// Only Id forms the type-specific signature.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new PropertyInfo[] { GetType().GetProperty("Id") };
        }

        public override void Delete()
        {
            base.Delete();
        }

        /// <summary>
        /// Sets the notes parent referencing collection. Placed in separate method to enable it to be called from Nhibnerate class and also constructor
        /// </summary>
        private void SetProxiedNoteCollection()
        {
            // "Document" names the back-reference property the wrapper uses on each note.
            Notes = new ParentReferencingCollection<WorkflowNote>(InternalNotes, this, "Document");
        }


        /// <summary>
        /// Sets the Document parent referencing collection. Placed in separate method to enable it to be called from Nhibnerate class and also constructor
        /// </summary>
        private void SetProxiedAttachmentCollection()
        {
            // "Document" matches WorkflowDocumentAttachment.Document, the back-reference to this
            // document.
            Attachments = new ParentReferencingCollection<WorkflowDocumentAttachment>(InternalAttachments, this, "Document");
        }


        /// <summary>
        /// Sets defaults for a new document. The collections go through their properties rather
        /// than the fields because the setters build Notes and Attachments; assigning the fields
        /// would leave both null.
        /// </summary>
        private void Initialise()
        {
            // Created and Updated come from two separate clock reads and may differ slightly.
            Created = DateTime.UtcNow;
            Updated = DateTime.UtcNow;
            Status = WorkflowDocumentStatus.Open;
            Posted = false;
            MatchingStatus = DocumentMatchingStatus.Unmatched;
            
            // Make sure we init member collections everytime
            InternalNotes = new List<WorkflowNote>();
            InternalAttachments = new List<WorkflowDocumentAttachment>();
        }
        /// <summary>
        /// Returns Id to 0, the value a newly constructed document has.
        /// </summary>
        public virtual void ResetId()
        {
            this.Id = 0;
        }
        #region Internal collection memebrs
        private ICollection<WorkflowDocumentAttachment> _internalAttachments;

        private ICollection<WorkflowNote> _internalNotes;
        #endregion
    }
}
