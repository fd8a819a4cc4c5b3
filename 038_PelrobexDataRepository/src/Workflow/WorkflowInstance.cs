/*
 * Holds one running instance of a workflow definition. It carries a job id, a transform hash, a
 * description, a posting interval, form-printing options, a redirect user and a history flag. Both
 * constructors call Initialise, so an instance built directly or with a session builder starts
 * from the same defaults.
 */
using Pelrobex.Data.Repository.Membership;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowInstance : CRUDDomainObject<WorkflowInstance>
    {
        public WorkflowInstance()
        {
            this.Initialise();
        }

        public WorkflowInstance(ISessionBuilder sessionBuilder) : base(sessionBuilder)
        {
            this.Initialise();
        }

        /// <summary>
        /// Id has a protected setter, so only the persistence layer or a subclass sets it.
        /// </summary>
        public virtual Int32                    Id                 { get; protected set; }
        public virtual String                   JobId              { get; set; }
        public virtual String                   TransformHash      { get; set; }
        public virtual String                   Description        { get; set; }
        public virtual WorkflowDefinition       Definition         { get; set; }
        public virtual WorkflowInstancePost     PostInterval       { get; set; }
        public virtual Boolean                  FormPrinting       { get; set; }
        public virtual String                   FormName           { get; set; }
        public virtual Boolean                  AllowEditAfterPrint { get;set; }
        public virtual User                     RedirectUser       { get; set; }
        public virtual Boolean                  KeepHistory         {get;set;}
        public virtual byte[]                   Version            { get; set; }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // Id alone is returned as the signature property.
            return new[] { this.GetType().GetProperty("Id") };
        }
        
        private void Initialise()
        {
            // A new instance posts Immediate, prints no forms and has an empty form name. It also
            // forbids editing after printing and keeps no history.
            this.PostInterval    = WorkflowInstancePost.Immediate;
            this.FormPrinting    = false;
            this.FormName        = string.Empty;
            this.AllowEditAfterPrint = false;
            this.KeepHistory = false;
        }
    }
}
