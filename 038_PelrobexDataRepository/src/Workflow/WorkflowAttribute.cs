/*
 * Entity holding one named value and description for a workflow rule, identified by AttributeId
 * within that rule. The constructor starts Value and Description as empty strings rather than
 * null, and the equality signature uses Id alone.
 */
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowAttribute : DomainObject
    {
        public WorkflowAttribute()
        {
            Value = string.Empty;
            Description = string.Empty;
        }

        public virtual int Id { get; protected set; }
        public virtual WorkflowRule WorkflowRule { get; set; }
        public virtual string AttributeId { get; set; }
        public virtual string Value { get; set; }
        public virtual string Description { get; set; }
        public virtual byte[] Version { get; set; }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] { GetType().GetProperty("Id") };
        }

    }

}
