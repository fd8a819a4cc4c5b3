using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Utils.OM;
using System.Reflection;

namespace Pelrobex.Utils.Entities
{
    public class WorkflowRule : DomainObject, IAuditable
    {
        public WorkflowRule()
        {
            // Each Internal* assignment rebuilds both wrappers, so the first run happens while the
            // attribute dictionary is still null; the explicit call below makes both wrappers see
            // the final collections.
            InternalRoutes = new List<WorkflowRoute>();
            InternalAttributes = new Dictionary<string, WorkflowAttribute>();
            SetProxiedCollections();
        }

        public virtual int Id { get; protected set; }
        public virtual WorkflowDefinition Definition { get; set; }
        /// <summary>
        /// Client defined Id for this rule
        /// </summary>
        public virtual int RuleId { get; set; }
        /// <summary>
        /// Client defined description of the rule, including workflow decision if known. No purpose to the system
        /// </summary>
        public virtual string Description { get; set; }
        /// <summary>
        /// Client defined workfow rule condition
        /// </summary>
        public virtual string Condition { get; set; }
        /// <summary>
        /// Ordered collection of rules paths originating from this workflow rule
        /// </summary>
        public virtual ParentReferencingList<WorkflowRoute> Routes { get; protected set; }
        /// <summary>
        /// Collection of dynamically named instance values that can be freely set by the client
        /// </summary>
        public virtual ParentReferencingDictionary<string, WorkflowAttribute> Attributes { get; protected set; }

        public virtual byte[] Version { get; set; }
        protected internal virtual IList<WorkflowRoute> InternalRoutes
        {
            get { return _internalRoutes; }
            // Replacing either internal collection rebuilds both Routes and Attributes.
            set
            {
                _internalRoutes = value;
                SetProxiedCollections();
            }
        }

        protected internal virtual IDictionary<string, WorkflowAttribute> InternalAttributes
        {
            get { return _internalAttributes; }
            set
            {
                _internalAttributes = value;
                SetProxiedCollections();
            }
        }

        #region Private methods

        private void SetProxiedCollections()
        {
            // Routes are ordered by WorkflowRoute.Priority and point back through
            // WorkflowRoute.Rule; attributes are keyed by AttributeId and point back through
            // WorkflowAttribute.WorkflowRule. Renaming those properties breaks these strings.
            Routes = new ParentReferencingList<WorkflowRoute>(_internalRoutes, this, "Priority", "Rule");
            Attributes = new ParentReferencingDictionary<string, WorkflowAttribute>(_internalAttributes, this, "AttributeId", "WorkflowRule");
        }
        #endregion
        #region Internal collection memebrs

        private IList<WorkflowRoute> _internalRoutes;

        private IDictionary<string, WorkflowAttribute> _internalAttributes;
        #endregion



        /// <summary>
        /// Only Id forms the type-specific signature.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new PropertyInfo[] { GetType().GetProperty("Id") };
        }
    }
}
