/*
 * Holds a message waiting for a browser user, with a document status, the text and the workflow
 * instance it belongs to. Initialise sets nothing, so these start null or at their type defaults.
 */
using Pelrobex.Data.Repository.OM;
using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowPendingMessage : CRUDDomainObject<WorkflowPendingMessage>
    {
        public WorkflowPendingMessage()
        {
            this.Initialise();
        }

        public WorkflowPendingMessage(ISessionBuilder sessionBuilder) : base(sessionBuilder)
        {
            this.Initialise();
        }

        /// <summary>
        /// Id has a protected setter and forms the composite key with TenantId in
        /// WorkflowPendingMessageMap.
        /// </summary>
        public virtual Int32                    Id                  { get; protected set; }
        public virtual String                   UserId              { get; set; }  // Browser UserId
        public virtual WorkflowDocumentStatus   Status              { get; set; }
        public virtual String                   Message             { get; set; }
        public virtual WorkflowInstance         WorkflowInstance    { get; set; }
        public virtual byte[]                   Version             { get; set; }
    
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // Id alone serves as the signature property.
            return new[] { this.GetType().GetProperty("Id") };
        }

        private void Initialise()
        {
        }
    }
}
