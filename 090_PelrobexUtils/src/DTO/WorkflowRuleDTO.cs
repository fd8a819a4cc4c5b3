using Pelrobex.Resources;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Utils.DTO
{
    /// <summary>
    /// WorkflowDefinition rule DTO
    /// </summary>
    public class WorkflowRuleDTO
    {
        /// <summary>
        /// Leaves every property at its default for callers that fill the values in themselves.
        /// </summary>
        public WorkflowRuleDTO()
        {

        }

        public WorkflowRuleDTO(WorkflowRule rule)
        {
            LoadRule(rule);
        }

        public WorkflowRuleDTO(WorkflowDefinition definition, int ruleId)
        {
            // ruleId is passed to the Rules indexer, so it must be a valid index or key there.
            WorkflowRule rule = definition.Rules[ruleId];
            LoadRule(rule);
        }

        private void LoadRule(WorkflowRule rule)
        {
            // Only RuleId, Description and Condition are copied. Id keeps its default of 0.
            RuleId = rule.RuleId;
            Description = rule.Description;
            Condition = rule.Condition;
        }

        /// <summary>
        /// Id of the rule
        /// </summary>
        public int Id { get; protected set; }

        /// <summary>
        /// Id of the rule
        /// </summary>
        public int RuleId { get; set; }

        /// <summary>
        /// Description of the rule
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Condition to use with the rule - determines whether the
        /// rule is executed
        /// </summary>
        public string Condition { get; set; }

    }
}
