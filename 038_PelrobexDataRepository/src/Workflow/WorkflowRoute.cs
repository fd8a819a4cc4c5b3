/*
 * Describes one route of a workflow rule: its priority, a condition string, a user id and a
 * version. Within its rule a route is told apart by its priority. DefinitionId and RuleId both
 * read through Rule, so they throw if Rule, or Rule's Definition, is null.
 */
using Pelrobex.Data.Repository.OM;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Pelrobex.Data.Repository.Workflow
{
    /// <summary>
    /// A workflow will have a natural ID of '[wfrule]-[priority]'
    /// </summary>
    public class WorkflowRoute : DomainObject
    {
        /// <summary>
        /// Protected internal, so only this assembly and subclasses can see the surrogate key.
        /// </summary>
        protected internal virtual Int32            Id           { get;set;}
        public virtual WorkflowRule                 Rule         { get; set; }
        public virtual Int32                        Priority     { get; set; } // Needs to be an natural key unless there is tenant & definition levels involved
        public virtual String                       Condition    { get; set; }
        public virtual String                       UserId       { get; set; }
        public virtual byte[]                       Version      { get;set; }
        
        // Synonyms
        private String DefinitionId
        {
            get {
                return this.Rule.Definition.Id;
            }
        }
        
        private Int32 RuleId
        {
            get
            {
                return this.Rule.RuleId;
            }
        }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // NonPublic is needed because Id is not public; the default lookup would return null.
            return new[] { this.GetType().GetProperty("Id", BindingFlags.Instance | BindingFlags.NonPublic) };
        }
    }
}
