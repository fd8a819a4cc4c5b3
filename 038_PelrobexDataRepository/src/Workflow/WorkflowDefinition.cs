/*
 * Aggregate root for a workflow definition, holding an ordered list of rules and a dictionary of
 * attribute definitions keyed by attribute id. NHibernate maps the protected internal collections.
 * Every assignment to either one rebuilds both public wrappers, Rules and AttributeDefinitions,
 * around the current internal collections. The parameterless constructor starts both collections
 * empty, while the session-builder constructor only defaults Description. The equality signature
 * uses the string Id.
 */
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowDefinition : CRUDDomainObject<WorkflowDefinition>
    {
        private IDictionary<string, WorkflowAttributeDefinition> _internalAttributeDefinitions;
        private IList<WorkflowRule> _internalRules;

        public WorkflowDefinition()
        {
            Initialise();

            InternalRules = new List<WorkflowRule>();
            InternalAttributeDefinitions = new Dictionary<string, WorkflowAttributeDefinition>();

            SetProxiedCollections();
        }

        public WorkflowDefinition(ISessionBuilder sessionBuilder) : base(sessionBuilder)
        {
            Initialise();
        }

        public virtual string Id { get; set; }
        public virtual string Description { get; set; }
        public virtual bool RuleBasedSecurity { get; set; }
        public virtual string RuleSelectName { get; set; }
        /// <summary>
        /// Rules and AttributeDefinitions are replaced, not updated, whenever an internal
        /// collection is assigned. A reference taken before that may therefore wrap a collection
        /// that is no longer the mapped one.
        /// </summary>
        public virtual ParentReferencingList<WorkflowRule> Rules { get; protected set; }
        public virtual ParentReferencingDictionary<string, WorkflowAttributeDefinition> AttributeDefinitions { get; protected set; }
        public virtual byte[] Version { get; set; }

        protected internal virtual IList<WorkflowRule> InternalRules
        {
            get { return _internalRules;  }
            set
            {
                _internalRules = value;

                SetProxiedCollections();
            }
        }
        protected internal virtual IDictionary<string, WorkflowAttributeDefinition> InternalAttributeDefinitions
        {
            get { return _internalAttributeDefinitions; }
            set
            {
                _internalAttributeDefinitions = value;

                SetProxiedCollections();
            }
        } 

        private void SetProxiedCollections()
        {
            // Each wrapper receives this definition as parent, plus the names of the child's key
            // property and its back-reference property. These are RuleId and Definition for rules,
            // and AttributeId and WorkflowDefinition for attribute definitions.
            Rules = new ParentReferencingList<WorkflowRule>(_internalRules, this, 
                nameof(WorkflowRule.RuleId),
                nameof(WorkflowRule.Definition));
                        
            AttributeDefinitions = new ParentReferencingDictionary<string, WorkflowAttributeDefinition>(_internalAttributeDefinitions, this, 
                nameof(WorkflowAttributeDefinition.AttributeId),
                nameof(WorkflowAttributeDefinition.WorkflowDefinition));
        }

        private void Initialise()
        {
            Description = string.Empty;
        }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] { GetType().GetProperty("Id") };
        }
    }
}
