/*
 * Entity that declares one attribute offered by a workflow definition: its AttributeId,
 * description, default value, field type and a definition string. New instances start as string
 * fields with every text property set to empty, and the equality signature uses Id only.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowAttributeDefinition : DomainObject
    {
        public WorkflowAttributeDefinition()
        {
            DefaultValue = String.Empty;
            // Type defaults to the string field kind, so callers set another DynamicFieldType for
            // any other kind.
            Type = DynamicFieldType.eStringFld;
            Definition = string.Empty;
            Description = string.Empty;
        }

        public virtual int Id { get; protected set; }
        public virtual WorkflowDefinition WorkflowDefinition { get; set; }
        public virtual string AttributeId { get; set; }
        public virtual string Description { get; set; }
        public virtual string DefaultValue { get; set; }
        public virtual DynamicFieldType Type { get; set; }
        public virtual string Definition { get; set; }
        public virtual byte[] Version { get; set; }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] { GetType().GetProperty("Id") };
        }

    }

}
