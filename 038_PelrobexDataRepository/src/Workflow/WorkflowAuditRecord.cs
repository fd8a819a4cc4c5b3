/*
 * Entity for one audit note about a workflow, holding the workflow id as text, the user, a note
 * and the audit time. AuditDate is set once in the constructor and has a protected setter, so
 * callers cannot change it afterwards. The equality signature uses Id.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowAuditRecord : CRUDDomainObject<WorkflowAuditRecord>
    {
        public WorkflowAuditRecord()
        {
            Initialise();
        }

        public WorkflowAuditRecord(ISessionBuilder sessionBuilder): base(sessionBuilder)
        {
            Initialise();
        }

        public virtual int Id { get; protected set; }
        public virtual string WorkflowId { get; set; }
        public virtual DateTime AuditDate { get; protected set; }
        public virtual string User { get; set; }
        public virtual string Note { get; set; }

        public virtual byte[] Version { get; set; }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] {GetType().GetProperty("Id")};
        }
        
        private void Initialise()
        {
            // This uses local time, not UTC as the other workflow entities do.
            AuditDate = DateTime.Now;
        }

    }
}
