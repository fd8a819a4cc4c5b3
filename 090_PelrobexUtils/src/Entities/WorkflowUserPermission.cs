/*
 * Links a User to a WorkflowDefinition with a WorkflowPermission, optionally narrowed to one
 * WorkflowRule. Each link is a plain auto-property set by callers, and the generated Id is the
 * only signature property.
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
    public class WorkflowUserPermission : CRUDDomainObject<WorkflowUserPermission>
    {
        #region Constructors

        public WorkflowUserPermission()
        {
            Initialise();
        }

        public WorkflowUserPermission(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }

        #endregion

        #region Properties
        [Description("Auto-generated Id")]
        public virtual int Id
        {
            get;
            // Protected setter, so callers cannot assign Id, and it stays 0 on a new object.
            protected set;
        }

        [Description( "User that the permision applies to.)" )]
        public virtual User User
        {
            get;
            set;
        }

        [Description( "Workflow Definition that the permission applies to." )]
        public virtual WorkflowDefinition Definition
        {
            get;
            set;
        }

        [Description( "Workflow permissions the user has." )]
        public virtual WorkflowPermission Permission
        {
            get;
            set;
        }

        /// <summary>
        /// According to its description, null means the permission covers every rule of the
        /// definition, while a non-null rule limits it to that rule.
        /// </summary>
        [Description( "FK to rule on the definition (null if applying to all rules)" )]
        public virtual WorkflowRule WorkflowRule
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
            // Id alone is returned, so User, Definition, Permission and WorkflowRule play no part
            // in these signature properties.
            return new[]
            {
                GetType().GetProperty("Id")
            };
        }

        private void Initialise()
        {
            
        }
    }
}
