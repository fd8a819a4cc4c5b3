using Pelrobex.Resources;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using System.Web.Caching;

namespace Pelrobex.Utils.DTO
{
    /// <summary>
    /// WorkflowDefinition definition DTO
    /// </summary>
    public class WorkflowDefinitionDTO
    {

        /// <summary>
        /// Leaves every property at its default for callers that fill the values in themselves.
        /// </summary>
        public WorkflowDefinitionDTO()
        { 
        
        }

        public WorkflowDefinitionDTO(WorkflowDefinition definition)
        {
            // The definition must not be null.
            LoadDefinition(definition);
        }

        /// <summary>
        /// Building from an id reads the definition from the database through the current session
        /// builder.
        /// </summary>
        public WorkflowDefinitionDTO(string definitionId)
        {
            WorkflowDefinition definition = HibernateQuery.Retrieve<WorkflowDefinition>(SessionBuilderFactory.CurrentBuilder, definitionId, true);
            LoadDefinition(definition);
        }

        /// <summary>
        /// Only these four values are copied. The rules of the definition are not carried over.
        /// </summary>
        private void LoadDefinition(WorkflowDefinition definition)
        {
            Id = definition.Id;
            Description = definition.Description;
            RuleBasedSecurity = definition.RuleBasedSecurity;
            RuleSelectName = definition.RuleSelectName;
        }

        /// <summary>
        /// Short code Id - cannot be longer than 10 and has to be alpha numeric
        /// [Primary Key]
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// long description of the status code
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Whether rule based security is used
        /// </summary>
        public bool RuleBasedSecurity { get; set; }

        /// <summary>
        /// Connector to use for rule based security
        /// </summary>
        public string RuleSelectName { get; set; }
    }
}
