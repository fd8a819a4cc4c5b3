/*
 * Records one note on a workflow document, with its author, text, UTC creation time and version.
 * Its integer Id can be cleared back to zero by ResetId.
 */
using Pelrobex.Data.Repository.OM;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Pelrobex.Data.Repository.Workflow
{
    /// <summary>
    /// Models discussions on a document.
    /// </summary>
    public class WorkflowNote : CRUDDomainObject<WorkflowNote>, IDeletableEntity
    {
        public WorkflowNote()
        {
            this.Initialise();
        }

        public WorkflowNote(ISessionBuilder sessionBuilder) : base(sessionBuilder)
        {
            Initialise();
        }
        
        public virtual Int32        Id          { get; protected set; }  // need a numeric key for persistence queries.
        
        public virtual WorkflowDocument     Document    {get;set;}

        /// <summary>
        /// Only the constructor or persistence sets TimeStamp; it starts as the UTC time at
        /// construction.
        /// </summary>
        public virtual DateTime             TimeStamp   {get; protected set;}
        
        public virtual String               UserId       {get;set;}
        
        public virtual String               Note         {get;set;}
        
        public virtual byte[]               Version      { get;set; }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] {this.GetType().GetProperty("Id")};
        }

        private void Initialise()
        {
            // UtcNow rather than Now, so the stamp carries no local offset.
            this.TimeStamp = DateTime.UtcNow;
        }

        public virtual void ResetId()
        {
            // Returns Id to the Int32 default that a freshly built note carries.
            this.Id = 0;
        }
    }
}
