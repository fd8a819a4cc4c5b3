/*
 * Describes one attribute of a workflow definition: its id, description, field type, a default
 * value used when the column is null and, for some types, an extra definition string. Unlike the
 * other entities in these files, it derives from DomainObject, has no session-builder constructor,
 * and sets its defaults directly in the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    public class WorkflowAttributeDefinition : DomainObject
    {

        #region Constructor

        public WorkflowAttributeDefinition()
        {
            DefaultValue = String.Empty;
            // A new attribute is a string field, and AttributeId and WorkflowDefinition stay null
            // until assigned.
            Type = DynamicFieldType.eStringFld;
            Definition = String.Empty;
            Description = String.Empty;
        }
        #endregion

        #region Properties

        [Description("Auto-generated Id")]
        public virtual int Id
        {
            get;
            // Only code in this class or a subclass can set Id.
            protected set;
        }
        [Description("FK to parent workflow definition")]
        public virtual WorkflowDefinition WorkflowDefinition
        {
            get;
            set;
        }

        [Description("Id of the attribute.")]
        public virtual string AttributeId { get; set; }

        [Description("Description of the column.")]
        public virtual string Description { get; set; }

        [Description("The default value to retrieve if column value is null.")]
        public virtual string DefaultValue { get; set; }

        [Description("Attribute type; full name, lookup value, email address, etc.")]
        public virtual DynamicFieldType Type { get; set; }

        /// <summary>
        /// Read only for some field types according to its description, and it starts as empty
        /// text.
        /// </summary>
        [Description("Definition of the attrbute; used when DynamicFieldType = Lookup (and for DynamicFieldType = Address; Mail Type eMail Address Type).")]
        public virtual string Definition { get; set; }      
       
        [Description("Version Number.")]
        public virtual byte[] Version { get; set; }
        #endregion

        protected override IEnumerable<System.Reflection.PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[]
            {
                GetType().GetProperty("Id")
            };
        }
    }
}
