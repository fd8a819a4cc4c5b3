/*
 * One audit entry for a workflow, recording which workflow, which user, a free-text note, and the
 * time the entry was created. Initialise fixes the entry date at construction and its setter is
 * protected, so callers supply only WorkflowId, User and Note.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    public class WorkflowAuditRecord : CRUDDomainObject<WorkflowAuditRecord>
    {
        #region Constructor
        public WorkflowAuditRecord()
        {
            Initialise();
        }

        public WorkflowAuditRecord(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }
        #endregion

        #region Properties
        
        [Description( "Auto-generated Id" )]
        public virtual int Id
        {
            get;
            protected set;
        }

        [Description( "Unique job id of the document" )]
        public virtual string WorkflowId { get; set; }

     
        [Description( "Date of the entry" )]
        public virtual DateTime AuditDate
        {
            get;
            // Protected setter, so outside code cannot move an entry's date.
            protected set;
        }

        [Description( "User that initiated the entry" )]
        public virtual string User
        {
            get;
            set;
        }

        [Description( "Note containing details of the action" )]
        public virtual string Note
        {
            get;
            set;
        }
        

        [Description("Version Number.")]
        public virtual byte[] Version
        {
            get;
            set;
        }
        #endregion

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[]
            {
                GetType().GetProperty("Id")
            };
        }

        private void Initialise()
        {
            // Local time from DateTime.Now, unlike WorkflowNote, which stamps UtcNow, so the two
            // kinds of record are not on the same clock basis.
            AuditDate = DateTime.Now;
        }
    }
}
