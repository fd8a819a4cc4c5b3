/*
 * Holds workflow settings: a mail server, a reply address, a switch that turns notifications off
 * and an administrator user. Every instance starts with Id 0. WorkflowOptionsMap pairs that Id
 * with the tenant id as a composite key, so new settings for a tenant are keyed as 0 plus that
 * tenant.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.Membership;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Data.Repository.Smtp;
using Pelrobex.Tenancy.Model;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowOptions : CRUDDomainObject<WorkflowOptions>
    {
        /// <summary>
        /// The fixed key value that Initialise gives every new options object.
        /// </summary>
        private const Int32 ID_VALUE = 0;

        public WorkflowOptions()
        {
            this.Initialise();
        }

        public WorkflowOptions(ISessionBuilder sessionBuilder) : base(sessionBuilder)
        {
            this.Initialise();
        }

        /// <summary>
        /// The protected setter keeps outside code from moving the options off key 0.
        /// </summary>
        public virtual Int32                        Id                    { get; protected set; }
        public virtual MailServer                   MailServer            { get; set; }
        public virtual String                       ReplyEmail            { get; set; }
        public virtual Boolean                      DisableNotifications  { get; set; }
        public virtual User                         AdminUser             { get; set; }
        public virtual byte[]                       Version               { get; set; }
        
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] { this.GetType().GetProperty("Id") };
        }

        private void Initialise()
        {
            this.Id = ID_VALUE;
        }
    }
}
