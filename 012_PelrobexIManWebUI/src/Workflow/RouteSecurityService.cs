/*
 * Manages the rules of the workflow definition held by AdminFunctionsHelper, with
 * AdminFunctionsHelper.WorkflowRule as the selected rule. NewRule and GetRule set that selection;
 * SaveRule and DeleteCurrentRule act on it, so one of the first two must run before them. Every
 * change is persisted by calling Update on the definition.
 */
using System;
using System.Web;
using System.Web.Security;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Pelrobex.Workflow;

namespace Pelrobex.IManWebUI.Workflow
{
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public class RouteSecurityService : IRouteSecurityService
    {
        public WorkflowRuleDTO NewRule(string ruleDescription)
        {
            WorkflowRule rule = new WorkflowRule
            {
                RuleId = NextRuleId(),
                Description = ruleDescription,
                Condition = string.Empty
            };

            WorkflowDefinitionManager.AddRule(AdminFunctionsHelper.WorkflowDefinition, rule);
            AdminFunctionsHelper.WorkflowDefinition.Update();
            AdminFunctionsHelper.WorkflowRule = rule;
            return new WorkflowRuleDTO(rule);
        }

        /// <summary>
        /// Returns one more than the highest existing id, or 0 when there are no rules: ids 0, 3
        /// and 1 give 4.
        /// </summary>
        private int NextRuleId()
        {
            int next = 0;
            foreach (WorkflowRule existing in AdminFunctionsHelper.WorkflowDefinition.Rules)
            {
                if (existing.RuleId >= next)
                {
                    next = existing.RuleId + 1;
                }
            }
            return next;
        }

        public void SaveRule(string wkflowRuleGrpId, string wkflowRuleCondition)
        {
            if (AdminFunctionsHelper.WorkflowRule != null)
            {
                AdminFunctionsHelper.WorkflowRule.Condition = wkflowRuleCondition;
            }
            // The definition is updated even when no rule is selected.
            AdminFunctionsHelper.WorkflowDefinition.Update();
        }

        public void DeleteCurrentRule()
        {
            if (AdminFunctionsHelper.WorkflowRule != null)
            {
                int id = AdminFunctionsHelper.WorkflowRule.RuleId;
                // RuleId is used as a position in Rules, so this relies on rule ids matching their
                // list positions.
                AdminFunctionsHelper.WorkflowDefinition.Rules.RemoveAt(id);
                AdminFunctionsHelper.WorkflowDefinition.Update();
            }
        }

        public WorkflowRuleDTO GetRule(string ruleId)
        {
            // An empty id clears the selection and returns null.
            if (string.IsNullOrEmpty(ruleId))
            {
                AdminFunctionsHelper.WorkflowRule = null;
                return null;
            }
            
            if (AdminFunctionsHelper.WorkflowDefinition != null)
            {
                int id = Converter.ConvertTo<int>(ruleId);
                // As in DeleteCurrentRule, the id is used as a list index.
                var rule = AdminFunctionsHelper.WorkflowDefinition.Rules[id];
                AdminFunctionsHelper.WorkflowRule = rule;
                return new WorkflowRuleDTO(rule);
            }
            return null;
        }

        public void ChangeRouteGroup(string groupId)
        {
            var currentRule = AdminFunctionsHelper.WorkflowRule;
        }
    }
}
