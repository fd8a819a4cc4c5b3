/*
 * Holds one workflow rule of a definition, with a numeric RuleId, a description, a condition,
 * routes and attributes. Persistence reads and writes the protected internal InternalRoutes and
 * InternalAttributes collections. Routes and Attributes are parent-referencing wrappers around
 * those collections. SetProxiedCollections rebuilds both wrappers whenever either collection is
 * assigned.
 */
using Pelrobex.Data.Repository.OM;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowRule : DomainObject
    {
        private IDictionary<String, WorkflowAttribute> _internalAttributes;

        private IList<WorkflowRoute> _internalRoutes;
        
        public WorkflowRule()
        {
            this.InternalRoutes      = new List<WorkflowRoute>();
            this.InternalAttributes  = new Dictionary<string, WorkflowAttribute>();

            // Each setter above already rebuilt the wrappers, but the first ran while
            // _internalAttributes was still null. This call builds both wrappers over the two new
            // collections.
            this.SetProxiedCollections();
        }

        public virtual Int32                   Id                 { get; protected set; }
        public virtual WorkflowDefinition      Definition         { get; set; }
        public virtual Int32                   RuleId             { get; set; } // Natural key
        public virtual String                  Description        { get; set; }
        public virtual String                  Condition          { get; set; }
        public virtual byte[]                  Version            { get; set; }
        /// <summary>
        /// The protected setter means Routes and Attributes are replaced only through
        /// SetProxiedCollections.
        /// </summary>
        public virtual ParentReferencingList<WorkflowRoute>       Routes            { get; protected set; }
        public virtual ParentReferencingDictionary<String,WorkflowAttribute>     Attributes        { get; protected set; }
    
        #region Internal mapped fields for the benefit of view mappings

        protected internal virtual IList<WorkflowRoute> InternalRoutes
        {
            get
            {
                return _internalRoutes;
            }
            set
            {
                _internalRoutes = value;
                this.SetProxiedCollections();
            }
        }

        protected internal virtual IDictionary<String, WorkflowAttribute> InternalAttributes
        {
            get
            {
                return _internalAttributes;
            }
            set
            {
                _internalAttributes = value;
                this.SetProxiedCollections();
            }
        }
        
        private void SetProxiedCollections()
        {
            // Each wrapper gets the current internal collection, this rule as parent, and two
            // property names. Routes use Priority and Rule; attributes use AttributeId and
            // WorkflowRule.
            this.Routes = new ParentReferencingList<WorkflowRoute>(_internalRoutes, this, "Priority", "Rule");
            this.Attributes = new ParentReferencingDictionary<String, WorkflowAttribute>(_internalAttributes, this, "AttributeId", "WorkflowRule");
        }

        #endregion

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // Id is the only signature property.
            return new[] { this.GetType().GetProperty("Id")};
        }
    }
}
