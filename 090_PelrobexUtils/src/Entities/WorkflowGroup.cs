using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Utils.OM;
using System.Reflection;

namespace Pelrobex.Utils.Entities
{
    /// <summary>
    /// Represents a logical group of attributes for a workflow
    /// </summary>
    public class WorkflowGroup : CRUDDomainObject<WorkflowGroup>
    {
        /// <summary>
        /// Only this constructor creates the attribute dictionary.
        /// </summary>
        public WorkflowGroup():
            base()
        {
            Initialise();
            // The setter already calls SetProxiedDictionary, so the explicit call after it repeats
            // that step.
            InternalAttributes = new Dictionary<string, WorkflowAttribute>();
            SetProxiedDictionary();
        }

        public WorkflowGroup(ISessionBuilder sessionBuilder):
            base(sessionBuilder)
        {
            Initialise();
        }

        /// <summary>
        /// Unique logical group id.
        /// </summary>
        public virtual string Id { get; set; }

        /// <summary>
        /// A description for the logical group
        /// </summary>
        public virtual string Description { get; set; }

        /// <summary>
        /// A template name, that when set, indicates this group will retrieve its values from the template group as identifed
        /// by this name.
        /// </summary>
        public virtual string Template { get; set; }

        /// <summary>
        /// Flags whether this workflow group represents template data.
        /// </summary>
        public virtual bool IsTemplate { get; set; }

        public virtual byte[] Version { get; set; }

#region Internal Collection Properties
        /// <summary>
        /// The internal collection of Attribute objects. This internal collection points to the external collection ion the object
        /// </summary>
        protected internal virtual IDictionary<string, WorkflowAttribute> InternalAttributes
        {
            get { return _internalAttributes; }
            set
            {
                _internalAttributes = value;
                SetProxiedDictionary();
            }
        }
        #endregion

        public virtual ParentReferencingDictionary<string, WorkflowAttribute> Attributes { get; protected set; }
        /// <summary>
        /// Only the string Id forms the signature.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new PropertyInfo[] { GetType().GetProperty("Id") };
        }

        private void SetProxiedDictionary()
        {
        }


        /// <summary>
        /// An empty Template means the group holds its own values; a non-empty one names the
        /// template group the values come from.
        /// </summary>
        private void Initialise()
        {
            Template = string.Empty;
            IsTemplate = false;
            Description = string.Empty;
        }

        #region Internal collection memebrs
        private IDictionary<string, WorkflowAttribute> _internalAttributes;
        #endregion
    }
}
