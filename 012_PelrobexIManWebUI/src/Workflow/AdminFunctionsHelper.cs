/*
 * Holds the workflow definition and workflow rule being edited in the HTTP session, so separate
 * requests and services share one object; the "as" casts return null when the entry is missing or
 * holds another type.
 */
using System.Web.UI;
using Pelrobex.Utils.Entities;

namespace Pelrobex.IManWebUI.Workflow
{
    internal class AdminFunctionsHelper
    {
        private const string SESS_VAR_WKFLOW_DEF_OBJ = "wkflowDefObject";
        private const string SESS_VAR_WKFLOW_RULE_OBJ = "wkflowRuleObject";

        #region Properties

        public static WorkflowDefinition WorkflowDefinition
        {
            get { return HttpSessionHelper.GetSessionVariable(SESS_VAR_WKFLOW_DEF_OBJ) as WorkflowDefinition; }
            set { HttpSessionHelper.SetSessionVariable(SESS_VAR_WKFLOW_DEF_OBJ, value); }
        }

        public static WorkflowRule WorkflowRule
        {
            get { return HttpSessionHelper.GetSessionVariable(SESS_VAR_WKFLOW_RULE_OBJ) as WorkflowRule; }
            set { HttpSessionHelper.SetSessionVariable(SESS_VAR_WKFLOW_RULE_OBJ, value); }
        }

        #endregion

        public AdminFunctionsHelper()
        {
        }
    }
}
