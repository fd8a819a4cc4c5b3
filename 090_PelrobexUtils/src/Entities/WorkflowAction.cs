/*
 * Persistent record of one user's action on a workflow document, linked to the document and its
 * definition. Both constructors run Initialise, so a new action starts Open with its creation time
 * set. Id is reported as the only type-specific signature property.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Utils.OM;
using System.Reflection;
using Pelrobex.Resources;

namespace Pelrobex.Utils.Entities
{
    /// <summary>
    /// Represents an action on a workflow document assigned to a single user
    /// </summary>
    public class WorkflowAction : CRUDDomainObject<WorkflowAction>
    {
        public WorkflowAction()
            : base()
        {
            Initialise();
        }

        public WorkflowAction(ISessionBuilder sessionBuilder):
            base(sessionBuilder)
        {
            Initialise();
        }

        public virtual int Id { get; protected set; }
        public virtual WorkflowDocument Document { get; set; }
        public virtual WorkflowDefinition Definition { get; set; }
        public virtual string UserId { get; set; }
        public virtual WorkflowDocumentStatus Status { get; set; }
        public virtual DateTime Created { get; set; }
        public virtual DateTime Closed { get; set; }
        public virtual DateTime LastReminder { get; set; }

        public virtual byte[] Version { get; set; }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new PropertyInfo[] { GetType().GetProperty("Id") };
        }

        private void Initialise()
        {
            Created = DateTime.UtcNow;
            // Closed and LastReminder start at a fixed date. That date has no Kind, so
            // ToUniversalTime treats it as local time, and the stored value shifts by the
            // machine's offset from UTC.
            Closed = new DateTime(1990, 1, 1, 0, 0, 0).ToUniversalTime();
            LastReminder = new DateTime(1990, 1, 1, 0, 0, 0).ToUniversalTime();
            Status = WorkflowDocumentStatus.Open;
        }

    }
}
