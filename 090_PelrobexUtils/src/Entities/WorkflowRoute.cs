using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Utils.OM;
using System.Reflection;

namespace Pelrobex.Utils.Entities
{
    /// <summary>
    /// A route splits a document workflow to the next WorkflowRule based on its condition
    /// </summary>
    public class WorkflowRoute : DomainObject
    {
        internal protected virtual int Id { get; set; }
        
        /// <summary>
        /// The workflow rule the route originates from
        /// </summary>
        public virtual WorkflowRule Rule { get; set; }
        /// <summary>
        /// Order of precedence of the route within its rule
        /// </summary>
        public virtual int Priority { get; set; }
        /// <summary>
        /// Condition under which the route is followed
        /// </summary>
        public virtual string Condition { get; set; }
        /// <summary>
        /// If defined, forces an assignment of this person regardless of any users defined at the rule level 
        /// </summary>
        public virtual string UserId { get; set; }

        public virtual byte[] Version { get; set; }

        /// <summary>
        /// Both private helpers dereference Rule, and DefinitionId also Rule.Definition, so reading
        /// them throws while the route has no rule.
        /// </summary>
        private string DefinitionId
        {
            get { return Rule.Definition.Id; }
        }

        private int RuleId
        {
            get { return Rule.RuleId; }
        }
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // Id is internal protected, so the lookup needs NonPublic | Instance; without those
            // flags GetProperty returns null.
            return new PropertyInfo[] { GetType().GetProperty("Id", BindingFlags.NonPublic | BindingFlags.Instance) };
        }
    }
}
