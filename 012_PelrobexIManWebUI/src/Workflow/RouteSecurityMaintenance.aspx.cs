using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web.UI;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Pelrobex.Workflow;
using Trirand.Web.UI.WebControls;

namespace Pelrobex.IManWebUI.Workflow
{
    public partial class RouteSecurityMaintenance : UserControl, ISessionVariableForm
    {
        /// <summary>
        /// Only these flags are set or cleared by the security grid; Approve is left out so a grid
        /// edit never changes the approve flag granted through routes.
        /// </summary>
        private readonly WorkflowPermission[] assignablePermissions = new[]
              {
                  WorkflowPermission.Inquiry,
                  WorkflowPermission.Enter
              };

        /// <summary>
        /// Gets the workflow definitions.
        /// </summary>
        /// <value>The workflow definitions.</value>
        protected IList<WorkflowDefinition> WorkflowDefinitions
        {
            get
            {
                return HibernateQuery.RetrieveAll<WorkflowDefinition>(SessionBuilderFactory.CurrentBuilder);
            }
        }

        /// <summary>
        /// Gets the workflow rules.
        /// </summary>
        /// <value>The workflow rules.</value>
        protected ICollection<WorkflowRule> WorkflowRules
        {
            get
            {
                // Drops null entries from the definition's rules; the list is built anew on every
                // read.
                return new List<WorkflowRule>(AdminFunctionsHelper.WorkflowDefinition.Rules.ToList().FindAll(rule => rule!=null));
            }
        }

        /// <summary>
        /// Gets the workflow users.
        /// </summary>
        /// <value>The workflow users.</value>
        protected IList<User> WorkflowUsers
        {
            get
            {
                return HibernateQuery.RetrieveAll<User>(SessionBuilderFactory.CurrentBuilder);
            }
        }

        /// <summary>
        /// Determines whether the rule has any routes created.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is existing rule]; otherwise, <c>false</c>.
        /// </value>
        protected bool IsExistingRule
        {
            get
            {
                // A rule with no routes counts as not existing.
                return AdminFunctionsHelper.WorkflowRule != null && AdminFunctionsHelper.WorkflowRule.Routes.Count > 0;
            }
        }

        /// <summary>
        /// Gets the rule condition.
        /// </summary>
        /// <value>The rule condition.</value>
        protected string RuleCondition
        {
            get
            {
                // Gives an empty condition when no rule is selected, so panel binding never sees a
                // null rule.
                return AdminFunctionsHelper.WorkflowRule != null ? AdminFunctionsHelper.WorkflowRule.Condition : String.Empty;
            }
        }

        #region Dynamic grid data fields

        // Routes
        private const string FIELD_ROUTE_ID = "Id";
        /// <summary>
        /// Route grid column names; they must match the property names of the route objects bound
        /// to the grid.
        /// </summary>
        private const string FIELD_ROUTE_USER = "UserId";
        private const string FIELD_ROUTE_CONDITION = "Condition";
        private const string FIELD_ROUTE_PRIORITY = "Priority";

        // Security
        private const string FIELD_SECURITY_ID = "Id";
        private const string FIELD_SECURITY_USER = "UserId";
        private const string FIELD_SECURITY_INQUIRE = "Inquire";
        private const string FIELD_SECURITY_ENTER = "Enter";

        // Attributes
        private const string FIELD_ATTRIB_ID = "Id";
        /// <summary>
        /// Used as the key into the rule's Attributes collection.
        /// </summary>
        private const string FIELD_ATTRIB_ATTRIB = "AttributeId";
        private const string FIELD_ATTRIB_VAL = "Value";
        private const string FIELD_ATTRIB_DESC = "Description";

        #endregion Dynamic grid data fields

        /// <summary>
        /// Handles the Load event of the control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Non-short-circuit & evaluates all three grid modes; the dropdowns are rebound only
            // on a full page request, never while a grid is answering its own AJAX data or edit
            // callback.
            if (SecurityGrid.AjaxCallBackMode == AjaxCallBackMode.None &
                AttributesGrid.AjaxCallBackMode == AjaxCallBackMode.None &
                RouteGrid.AjaxCallBackMode == AjaxCallBackMode.None)
            {
                string selectedDefinition = WorkflowDefDD.SelectedValue;
                if (String.IsNullOrEmpty(selectedDefinition))
                {
                    // Initially select the first item
                    IList<WorkflowDefinition> defs = WorkflowDefinitions;
                    // With no definitions nothing is bound, and the non-postback block below is
                    // skipped while AdminFunctionsHelper.WorkflowDefinition is null.
                    if (defs.Count > 0)
                    {
                        WorkflowDefinition def = defs[0];
                        BindDefinitionDropDown(def.Id);
                        BindWorkflowDefinition(def);
                    }
                }
                else
                {
                    BindDefinitionDropDown(selectedDefinition);

                    string selectedRule = WorkflowRuleDD.SelectedValue;
                    if (String.IsNullOrEmpty(selectedRule))
                    {
                        // Reuses the rule kept in the session before falling back to the first
                        // rule, so the selection survives postbacks when the dropdown posts no
                        // value.
                        if (AdminFunctionsHelper.WorkflowRule != null)
                        {
                            selectedRule = AdminFunctionsHelper.WorkflowRule.RuleId.ToString();
                        }
                        else
                        {
                            ICollection<WorkflowRule> rules = WorkflowRules;
                            if (rules.Count > 0)
                            {
                                selectedRule = rules.First().RuleId.ToString();
                            }                            
                        }
                    }                    
                    
                    BindWorkflowRuleDropDown(selectedRule);
                }
            }

            // Binding at the first non-postback
            if (!IsPostBack && AdminFunctionsHelper.WorkflowDefinition != null)
            {
                if (AdminFunctionsHelper.WorkflowRule != null)
                {
                    // On the first request each grid is bound only when it is asking for its data.
                    if (RouteGrid.AjaxCallBackMode == AjaxCallBackMode.RequestData)
                    {
                        BindRouteGrid();
                    }
                    if (AttributesGrid.AjaxCallBackMode == AjaxCallBackMode.RequestData)
                    {
                        BindAttributeGrid(AdminFunctionsHelper.WorkflowRule);
                    }
                    if (AdminFunctionsHelper.WorkflowDefinition.RuleBasedSecurity)
                    {
                        if (SecurityGrid.AjaxCallBackMode == AjaxCallBackMode.RequestData)
                        {
                            BindSecurityGridWithRuleSecurity(AdminFunctionsHelper.WorkflowRule);
                        }
                    }
                }
                // Definition-level security does not depend on a selected rule, so it is bound
                // even when no rule exists.
                if (!AdminFunctionsHelper.WorkflowDefinition.RuleBasedSecurity)
                {
                    if (SecurityGrid.AjaxCallBackMode == AjaxCallBackMode.RequestData)
                    {
                        BindSecurityGridWithDefinitionSecurity(AdminFunctionsHelper.WorkflowDefinition);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the WorkflowDefDD control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void WorkflowDefDD_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Loads the definition by the posted key, so the selection uses current data instead
            // of the cached list.
            WorkflowDefinition workflowDefinition = HibernateQuery.Retrieve<WorkflowDefinition>(SessionBuilderFactory.CurrentBuilder, WorkflowDefDD.SelectedValue);
            BindWorkflowDefinition(workflowDefinition);
        }

        /// <summary>
        /// Handles the RowDeleting event of the RouteGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Trirand.Web.UI.WebControls.JQGridRowDeleteEventArgs"/> instance containing the event data.</param>
        protected void RouteGrid_RowDeleting(object sender, JQGridRowDeleteEventArgs e)
        {
            try
            {
                int routeId = Converter.ConvertTo<int>(e.RowKey);
                // Routes is indexed by the grid row key, so the key must match the index the
                // collection uses; a missing key throws and the delete is cancelled.
                WorkflowRoute route = AdminFunctionsHelper.WorkflowRule.Routes[routeId];
                AdminFunctionsHelper.WorkflowRule.Routes.Remove(route);
                // Removing a route takes Approve from that user only when no other route in the
                // current scope still uses that user.
                if (!HasRouteInScope(route.UserId))
                {
                    ChangeApprovePermission(route.UserId, false);
                }
            }
            catch (Exception exception)
            {
                HandleGridError(RouteGrid, exception);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Handles the RowEditing event of the RouteGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Trirand.Web.UI.WebControls.JQGridRowEditEventArgs"/> instance containing the event data.</param>
        protected void RouteGrid_RowEditing(object sender, JQGridRowEditEventArgs e)
        {
            try
            {
                WorkflowRule rule = AdminFunctionsHelper.WorkflowRule;
                int routeId = Converter.ConvertTo<int>(e.RowData[FIELD_ROUTE_ID]);
                WorkflowRoute route = rule.Routes[routeId];
                if (route != null)
                {
                    string userId = e.RowData[FIELD_ROUTE_USER];
                    string previousUserId = route.UserId;
                    // Approve is granted to the new user before the route changes; the previous
                    // user of this route keeps Approve only while another route in scope uses it.
                    ChangeApprovePermission(userId, true);
                    route.UserId = userId;
                    if (previousUserId != userId && !HasRouteInScope(previousUserId))
                    {
                        ChangeApprovePermission(previousUserId, false);
                    }
                    route.Condition = e.RowData[FIELD_ROUTE_CONDITION];
                }
            }
            catch (Exception exception)
            {
                HandleGridError(RouteGrid, exception);
                e.Cancel = true;
            }            
        }

        /// <summary>
        /// Handles the RowAdding event of the RouteGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Trirand.Web.UI.WebControls.JQGridRowAddEventArgs"/> instance containing the event data.</param>
        protected void RouteGrid_RowAdding(object sender, JQGridRowAddEventArgs e)
        {
            try
            {
                WorkflowRoute route = new WorkflowRoute
                                     {
                                         Priority = AdminFunctionsHelper.WorkflowRule.Routes.Count,
                                         UserId = e.RowData[FIELD_ROUTE_USER],
                                         Condition = e.RowData[FIELD_ROUTE_CONDITION],
                                     };
                AdminFunctionsHelper.WorkflowRule.Routes.Add(route);
                // Every route user gets Approve in the permission set of the current scope, with a
                // new permission record created when none exists.
                ChangeApprovePermission(route.UserId, true);
            }
            catch (Exception exception)
            {
                HandleGridError(RouteGrid, exception);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Handles the RowAdding event of the SecurityGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Trirand.Web.UI.WebControls.JQGridRowAddEventArgs"/> instance containing the event data.</param>
        protected void SecurityGrid_RowAdding(object sender, JQGridRowAddEventArgs e)
        {
            try
            {
                var userId = e.RowData[FIELD_SECURITY_USER];
                // One permission record per user and scope: a second row for the same user in the
                // same definition, or in the same rule under rule-based security, is rejected.
                var workflowPermission = GetWorkflowPermissionByUserId(userId);
                if (workflowPermission != null)
                {
                    throw new Exception(String.Format("User [{0}] already exists.", userId));
                }

                workflowPermission = CreateUserPermission(userId);
                var permissions = GetPermissionsFromRowData(e.RowData);
                // SetPermissions is given both the assignable set and the checked subset, so
                // unchecked Inquire or Enter flags can be cleared while other flags stay.
                Security.SetPermissions(AdminFunctionsHelper.WorkflowDefinition, workflowPermission, assignablePermissions, permissions);
            }
            catch (Exception exception)
            {
                HandleGridError(SecurityGrid, exception);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Handles the RowEditing event of the SecurityGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Trirand.Web.UI.WebControls.JQGridRowEditEventArgs"/> instance containing the event data.</param>
        protected void SecurityGrid_RowEditing(object sender, JQGridRowEditEventArgs e)
        {
            try
            {
                var id = Converter.ConvertTo<int>(e.RowData[FIELD_SECURITY_ID]);
                var workflowPermission = GetWorkflowPermissionById(id);
                var permissions = GetPermissionsFromRowData(e.RowData);
                Security.SetPermissions(AdminFunctionsHelper.WorkflowDefinition, workflowPermission, assignablePermissions, permissions);
            }
            catch (Exception exception)
            {
                HandleGridError(SecurityGrid, exception);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Handles the RowDeleting event of the SecurityGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Trirand.Web.UI.WebControls.JQGridRowDeleteEventArgs"/> instance containing the event data.</param>
        protected void SecurityGrid_RowDeleting(object sender, JQGridRowDeleteEventArgs e)
        {
            try
            {
                var id = Converter.ConvertTo<int>(e.RowKey);
                var workflowPermission = GetWorkflowPermissionById(id);
                if (workflowPermission != null)
                {
                    // Clear all permissions
                    Security.SetPermissions(AdminFunctionsHelper.WorkflowDefinition, workflowPermission, assignablePermissions, new WorkflowPermission[] {});
                }
            }
            catch (Exception exception)
            {
                HandleGridError(SecurityGrid, exception);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Handles the RowEditing event of the AttributesGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Trirand.Web.UI.WebControls.JQGridRowEditEventArgs"/> instance containing the event data.</param>
        protected void AttributesGrid_RowEditing(object sender, JQGridRowEditEventArgs e)
        {
            try
            {
                WorkflowRule workflowRule = AdminFunctionsHelper.WorkflowRule;
                string attributeId = e.RowData[FIELD_ATTRIB_ATTRIB];
                WorkflowAttribute workflowAttribute = workflowRule.Attributes[attributeId];
                // Empty grid fields come back as null and are stored as empty strings. An unknown
                // attribute id leads to a grid error.
                workflowAttribute.Value = e.RowData[FIELD_ATTRIB_VAL] ?? String.Empty;
                workflowAttribute.Description = e.RowData[FIELD_ATTRIB_DESC] ?? String.Empty;
            }
            catch (Exception exception)
            {
                HandleGridError(AttributesGrid, exception);
                e.Cancel = true;
            }
        }

        #region Workflow permission methods

        private WorkflowUserPermission CreateUserPermission(string userId)
        {
            return new WorkflowUserPermission
                       {
                           User = HibernateQuery.Retrieve<User>(SessionBuilderFactory.CurrentBuilder, userId),
                           WorkflowRule = AdminFunctionsHelper.WorkflowDefinition.RuleBasedSecurity ? AdminFunctionsHelper.WorkflowRule : null,
                           Definition = AdminFunctionsHelper.WorkflowDefinition
                       };
        }

        /// <summary>
        /// Grants or removes the approve permission of a user in the workflow security.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="assignApprove">if set to <c>true</c> if the user should be granted approve permission.</param>
        private void ChangeApprovePermission(string userId, bool assignApprove)
        {            
            WorkflowUserPermission userPerm = GetWorkflowPermissionByUserId(userId);
            // Approve changes must work for users with no permission record yet, so one is created
            // here for the current scope.
            if (userPerm == null)
            {
                userPerm = CreateUserPermission(userId);
            }

            if (assignApprove)
            {
                Security.AddPermissions(userPerm, WorkflowPermission.Approve);                
            }
            else
            {
                Security.RemovePermissions(userPerm, WorkflowPermission.Approve);                
            }
        }

        private bool HasRouteInScope(string userId)
        {
            IEnumerable<WorkflowRule> rules = AdminFunctionsHelper.WorkflowDefinition.RuleBasedSecurity
                ? new[] { AdminFunctionsHelper.WorkflowRule }
                : WorkflowRules;
            return rules.Any(rule => rule != null && rule.Routes.Any(r => r != null && r.UserId == userId));
        }

        private WorkflowUserPermission GetWorkflowPermissionById(int id)
        {
            return HibernateQuery.Retrieve<WorkflowUserPermission>(SessionBuilderFactory.CurrentBuilder, id);
        }

        /// <summary>
        /// Gets the user workflow permission. Null if no user with specified id can be found.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <returns></returns>
        private WorkflowUserPermission GetWorkflowPermissionByUserId(String userId)
        {
            bool rulesBasedSecurity = AdminFunctionsHelper.WorkflowDefinition.RuleBasedSecurity;
            var query = HibernateQuery.Query<WorkflowUserPermission>(SessionBuilderFactory.CurrentBuilder)
                .Where(t => t.Definition == AdminFunctionsHelper.WorkflowDefinition && ((rulesBasedSecurity && t.WorkflowRule == AdminFunctionsHelper.WorkflowRule) || (!rulesBasedSecurity && t.WorkflowRule == null)) && t.User.UserId == userId);
            // Count followed by First runs the query twice; zero matches gives null instead of an
            // exception.
            if (query.Count() > 0)
            {
                return query.First();
            }
            return null;
        }

        /// <summary>
        /// Gets the permissions from the row data.
        /// </summary>
        /// <param name="rowData">The row data.</param>
        /// <returns></returns>
        private WorkflowPermission[] GetPermissionsFromRowData(NameValueCollection rowData)
        {
            #region Permission checkbox values
            var permissions = new List<WorkflowPermission>();
            if (ConvertCheckBoxField(rowData[FIELD_SECURITY_INQUIRE]))
            {
                permissions.Add(WorkflowPermission.Inquiry);
            }
            if (ConvertCheckBoxField(rowData[FIELD_SECURITY_ENTER]))
            {
                permissions.Add(WorkflowPermission.Enter);
            }

            #endregion Permission checkbox values

            return permissions.ToArray();
        }

        #endregion Workflow permission methods

        #region Workflow rule and definition methods

        /// <summary>
        /// Binds the workflow definition.
        /// </summary>
        /// <param name="workflowDefinition">The workflow definition.</param>
        private void BindWorkflowDefinition(WorkflowDefinition workflowDefinition)
        {
            AdminFunctionsHelper.WorkflowDefinition = workflowDefinition;
            // Reset if there are no rules 
            WorkflowRuleDD.SelectedIndex = -1;
            WorkflowRuleDD.DataBind();
            
            // Bind the first one
            if (AdminFunctionsHelper.WorkflowDefinition.Rules.Count > 0)
            {
                // Rules can hold null entries; First with a predicate skips them but throws if
                // every entry is null even though Count is above zero.
                BindWorkflowRule(AdminFunctionsHelper.WorkflowDefinition.Rules.First(i => i != null));
            }
            else
            {
                UnbindWorkflowRule();
            }
            // With definition-level security the grid shows permissions whose rule is null;
            // rule-level security was already bound by BindWorkflowRule.
            if (!AdminFunctionsHelper.WorkflowDefinition.RuleBasedSecurity)
            {
                BindSecurityGridWithDefinitionSecurity(AdminFunctionsHelper.WorkflowDefinition);
            }
        }

        private void SaveWorkflowRule()
        {
            if (AdminFunctionsHelper.WorkflowRule != null)
            {
                // Copies the condition text from the text box onto the selected rule.
                AdminFunctionsHelper.WorkflowRule.Condition = RuleConditionTextBox.Text;
            }
        }

        private void UnbindWorkflowRule()
        {
            // Clearing the session rule makes IsExistingRule and RuleCondition report no rule, and
            // keeps later grid callbacks from editing a rule of another definition.
            AdminFunctionsHelper.WorkflowRule = null;
            
            // Bind routes
            RouteGrid.DataSource = null;
            RouteGrid.DataBind();

            // Bind security
            SecurityGrid.DataSource = null;
            SecurityGrid.DataBind();

            // Bind attributes
            AttributesGrid.DataSource = null;
            AttributesGrid.DataBind();
            
            // Bind user drop down
            UserDropDownList.DataBind();

            // Bind rule panel
            RuleConditionTextBox.Text = String.Empty;
        }

        /// <summary>
        /// Binds the workflow rule.
        /// </summary>
        /// <param name="workflowRule">The workflow rule.</param>
        private void BindWorkflowRule(WorkflowRule workflowRule)
        {            
            AdminFunctionsHelper.WorkflowRule = workflowRule;
            // Panel binding reads RuleCondition, so the session rule must be set first.
            WorkflowRulePanel.DataBind();
            // Select rule ID
            ControlHelperFunctions.SetDropDownSelectedItem(WorkflowRuleDD, workflowRule.RuleId.ToString());

            BindRouteGrid();
            // The rule security grid is bound even under definition-level security; the later
            // BindSecurityGridWithDefinitionSecurity call replaces it.
            BindSecurityGridWithRuleSecurity(workflowRule);
            BindAttributeGrid(workflowRule);            
        }

        private void BindDefinitionDropDown(string selectedItem)
        {            
            WorkflowDefDD.DataBind();
            ControlHelperFunctions.SetDropDownSelectedItem(WorkflowDefDD, selectedItem);
        }

        private void BindWorkflowRuleDropDown(string selectedItem)
        {
            WorkflowRuleDD.DataBind();
            ControlHelperFunctions.SetDropDownSelectedItem(WorkflowRuleDD, selectedItem);
        }

        #endregion Workflow rule and definition methods

        #region Grid binding

        /// <summary>
        /// Binds the route grid.
        /// </summary>
        private void BindRouteGrid()
        {
            if (AdminFunctionsHelper.WorkflowRule != null)
            {
                // The grid reads the live Routes collection of the rule in session, so grid edits
                // change that object directly.
                RouteGrid.DataSource = AdminFunctionsHelper.WorkflowRule.Routes;
                RouteGrid.DataBind();
                // Bind user drop down
                UserDropDownList.DataBind();
            }
        }

        /// <summary>
        /// Binds the security grid with rule based security.
        /// </summary>
        /// <param name="workflowRule">The workflow rule.</param>
        private void BindSecurityGridWithRuleSecurity(WorkflowRule workflowRule)
        {
            var query = HibernateQuery.Query<WorkflowUserPermission>(SessionBuilderFactory.CurrentBuilder).Where(t => t.Definition == workflowRule.Definition && t.WorkflowRule == workflowRule);
            // Each permission is split into one boolean column per flag so the grid can show
            // checkboxes; the names must match the FIELD_SECURITY constants.
            SecurityGrid.DataSource = from t in query 
                                      select new {Id=t.Id, UserId=t.User.UserId, Inquire=(t.Permission & WorkflowPermission.Inquiry) == WorkflowPermission.Inquiry, Enter=(t.Permission & WorkflowPermission.Enter) == WorkflowPermission.Enter, Approve=(t.Permission & WorkflowPermission.Approve) == WorkflowPermission.Approve};
            SecurityGrid.DataBind();
        }

        /// <summary>
        /// Binds the security grid with workflow definition based security.
        /// </summary>
        /// <param name="workflowDefinition">The workflow definition.</param>
        private void BindSecurityGridWithDefinitionSecurity(WorkflowDefinition workflowDefinition)
        {
            var query = HibernateQuery.Query<WorkflowUserPermission>(SessionBuilderFactory.CurrentBuilder).Where(t => t.Definition == workflowDefinition && t.WorkflowRule == null);
            SecurityGrid.DataSource = from t in query
                                      select new { Id = t.Id, UserId = t.User.UserId, Inquire = (t.Permission & WorkflowPermission.Inquiry) == WorkflowPermission.Inquiry, Enter = (t.Permission & WorkflowPermission.Enter) == WorkflowPermission.Enter, Approve = (t.Permission & WorkflowPermission.Approve) == WorkflowPermission.Approve };
            SecurityGrid.DataBind();
        }

        /// <summary>
        /// Binds the attribute grid.
        /// </summary>
        /// <param name="workflowRule">The workflow rule.</param>
        private void BindAttributeGrid(WorkflowRule workflowRule)
        {
            AttributesGrid.DataSource = workflowRule.Attributes.Values;
            AttributesGrid.DataBind();
        }

        #endregion Grid binding

        #region Helper methods

        private void HandleGridError(JQGrid grid, Exception exception)
        {
            // The exception message is shown to the user as a validation message instead of
            // failing the callback.
            grid.ShowEditValidationMessage(exception.Message);
        }

        private bool ConvertCheckBoxField(string fieldValue)
        {
            // The grid sends "on" from an edit form checkbox and "True" for a bound boolean value;
            // any other value, null included, counts as unchecked.
            return fieldValue == "on" || fieldValue == "True";
        }

        #endregion Helper methods
        #region ISessionVariableForm Members

        public void ResetSessionVars()
        {
            // Only the definition is cleared; the selected rule stays in the session until another
            // definition is bound.
            AdminFunctionsHelper.WorkflowDefinition = null;
        }

        #endregion ISessionVariableForm Members
    }
}
