using System;
using System.Collections.Generic;
using Pelrobex.Utils.OM;
using System.Reflection;
using FluentNHibernate.Mapping;

namespace Pelrobex.Utils.Entities
{
    /// <summary>
    /// Represents the definition of an instance of a workflow.
    /// </summary>
    public class WorkflowDefinition : CRUDDomainObject<WorkflowDefinition>
    {
        /// <summary>
        /// Only this constructor creates the rule and attribute collections.
        /// </summary>
        public WorkflowDefinition():
            base()
        {
            Initialise();

            // Make sure we init member collections everytime
            InternalRules = new List<WorkflowRule>();
            InternalAttributeDefinitions = new Dictionary<string, WorkflowAttributeDefinition>();
            // Runs after both assignments so the wrappers hold the final collections; each setter
            // already ran it once, the first time with the attribute dictionary still null.
            SetProxiedCollections();
        }

        public WorkflowDefinition(ISessionBuilder sessionBuilder):
            base(sessionBuilder)
        {
            Initialise();
        }

        /// <summary>
        /// Client given Id of the workflow. Unique.
        /// </summary>
        public virtual string Id { get; set; }
        /// <summary>
        /// Client defined description of the workflow
        /// </summary>
        public virtual string Description { get; set; }
        /// <summary>
        /// Whether this workflow is using Rule driven security.
        /// </summary>
        public virtual bool RuleBasedSecurity { get; set; }
        /// <summary>
        /// The name under WorkflowParameters in the document used to stored the RuleSelect information
        /// </summary>
        public virtual string RuleSelectName { get; set; }
        /// <summary>
        /// Ordered collection of all WorkFlowRule objects that are attached to this workflow definition
        /// </summary>
        public virtual ParentReferencingList<WorkflowRule> Rules { get; protected set; }
        /// <summary>
        /// Collection of dynamically named instance values that can be freely set by the client
        /// </summary>
        public virtual ParentReferencingDictionary<string, WorkflowAttributeDefinition> AttributeDefinitions { get; protected set; }

        public virtual byte[] Version { get; set; }

#region Internal Collection Properties
        /// <summary>
        /// The internal collection of Rule objects. This internal collection points to the external collection on the object
        /// </summary>
        protected internal virtual IList<WorkflowRule> InternalRules
        {
            get { return _internalRules; }
            // Replacing either internal collection rebuilds both Rules and AttributeDefinitions.
            set
            {
                _internalRules = value;
                SetProxiedCollections();
            }
        }

        /// <summary>
        /// The internal collection of Attribute objects. This internal collection points to the external collection on the object
        /// </summary>
        protected internal virtual IDictionary<string, WorkflowAttributeDefinition> InternalAttributeDefinitions
        {
            get { return _internalAttributeDefinitions; }
            set
            {
                _internalAttributeDefinitions = value;
                SetProxiedCollections();
            }
        }
        #endregion
        /// <summary>
        /// Sets the attribute and rule collections. It is placed in a separate method to enable it to be called in NHibnerate class as well as in the constructor
        /// </summary>
        private void SetProxiedCollections()
        {
            // Rules are ordered by WorkflowRule.RuleId and point back through
            // WorkflowRule.Definition; attribute definitions are keyed by AttributeId. These
            // strings must follow those property names.
            Rules = new ParentReferencingList<WorkflowRule>(_internalRules, this, "RuleId", "Definition");
            AttributeDefinitions = new ParentReferencingDictionary<string, WorkflowAttributeDefinition>(_internalAttributeDefinitions, this, "AttributeId", "WorkflowDefinition");
        }


        private void Initialise()
        {
            // Description is never null on a new definition; Id and RuleSelectName start null.
            Description = string.Empty;
        }

        /// <summary>
        /// The client-given string Id alone forms the signature.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new PropertyInfo[] { GetType().GetProperty("Id") };
        }

        #region Internal collection memebrs
        private IList<WorkflowRule> _internalRules;

        private IDictionary<string, WorkflowAttributeDefinition> _internalAttributeDefinitions;
        #endregion
    }
}
