/*
 * Domain entity for one workflow step tied to a document and a definition, with a user, a status
 * and three timestamps. Both constructors apply the same defaults. A new action is Open, is
 * created now in UTC, and has fixed early Closed and LastReminder values. Its equality signature
 * uses Id only.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowAction : CRUDDomainObject<WorkflowAction>
    {
        public WorkflowAction()
        {
            Initialise();
        }

        public WorkflowAction(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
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
            return new[] {GetType().GetProperty("Id")};
        }

        private void Initialise()
        {
            Created = DateTime.UtcNow;

            // Midnight on 1 January 1990 is read as local time and then converted, so the UTC
            // value stored depends on the host's time zone offset.
            Closed = new DateTime(1990, 1, 1, 0, 0, 0).ToUniversalTime();
            LastReminder = new DateTime(1990, 1, 1, 0, 0, 0).ToUniversalTime();
            Status = WorkflowDocumentStatus.Open;
        }
    }
}
