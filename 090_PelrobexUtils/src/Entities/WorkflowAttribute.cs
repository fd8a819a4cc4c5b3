/*
 * Named attribute value attached to a workflow rule. The constructor sets Value and Description to
 * empty strings so neither starts null, and Id is reported as the only type-specific signature
 * property.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Utils.OM;
using System.Reflection;

namespace Pelrobex.Utils.Entities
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
            return new PropertyInfo[] { GetType().GetProperty("Id") };
        }
    }
}
