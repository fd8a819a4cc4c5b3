/*
 * Holds a workflow group keyed by an assigned string Id, with a description, a template name and a
 * template flag. Initialise gives these empty or false defaults. Attributes are persisted through
 * the protected InternalAttributes dictionary, whose setter calls SetProxiedDictionary each time
 * the parameterless constructor or NHibernate assigns it. Attributes is the public
 * ParentReferencingDictionary property, and its setter is protected.
 */
using Pelrobex.Data.Repository.OM;
using System.Collections.Generic;
using System.Reflection;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowGroup : CRUDDomainObject<WorkflowGroup>
    {
        private IDictionary<string, WorkflowAttribute> _internalAttributes;

        public WorkflowGroup()
        {
            // Initialise runs first so a new group starts with empty strings and false instead of
            // nulls.
            this.Initialise();

            this.InternalAttributes      = new Dictionary<string, WorkflowAttribute>();

            SetProxiedDictionary();
        }

        public WorkflowGroup(ISessionBuilder sessionBuilder) : base(sessionBuilder)
        {
            this.Initialise();
        }
        
        public virtual string                                       Id                { get; set; }
        public virtual string                                       Description       { get; set; }
        public virtual string                                       Template          { get; set; }
        public virtual bool                                         IsTemplate        { get; set; }
        
        public virtual byte[]                                       Version           { get; set; }

        // NHibernate and DAO layer accesses only.
        protected internal virtual IDictionary<string, WorkflowAttribute>      InternalAttributes
        {
            get
            {
                return _internalAttributes;
            }
            set
            {
                _internalAttributes = value;
                // Every assignment passes through here, including the one NHibernate makes when it
                // loads a group.
                this.SetProxiedDictionary();
            }
        }
        
        public virtual ParentReferencingDictionary<string,WorkflowAttribute>       Attributes        { get; protected set; }
        
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // Id is the only signature property handed to the base class.
            return new[] { this.GetType().GetProperty("Id") };
        }

        #region Common Initialisers & Declarations
        
        private void SetProxiedDictionary()
        {
        }
        
        private void Initialise()
        {
            this.Template       = string.Empty;
            this.IsTemplate     = false;

            this.Description    = string.Empty;
        }
        
        #endregion
    }
}
