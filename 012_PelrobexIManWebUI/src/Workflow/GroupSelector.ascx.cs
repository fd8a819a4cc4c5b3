/*
 * Code-behind for a drop-down that attaches a workflow rule (group) to a workflow document. It
 * offers the rules on which the user, or the logged-in membership user when UserId is empty, holds
 * the Inquiry permission; these are queried once and cached until UserId changes. Pre-render
 * selects the document's current rule, disables the list when ReadOnly and registers a client
 * startup call, and Save copies the chosen rule back onto the document. WorkflowDocument must be
 * set before any of these run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;

namespace Pelrobex.IManWebUI.Workflow
{
    public partial class GroupSelector : UserControl
    {
        #region Constants

        private const string INIT_ARRAY = "wkflowGrpInitArray";
        private const string INIT_SCRIPT_ID = "wkflowGrpInitId";
        private const string INIT_SCRIPT = "groupInitScript();";

        public const string WKFLOW_GROUP_FIELD_ID = "WorkflowGroup";

        #endregion

        #region Variables

        private List<WorkflowRule> _groups;
        private string _userId;

        #endregion

        #region Public Properties

        public WorkflowDocument WorkflowDocument { get; set; }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// Both values come from the document's definition, so WorkflowDocument and its Definition
        /// must be set.
        /// </summary>
        public bool GroupsEnabled
        {
            get { return this.WorkflowDocument.Definition.RuleBasedSecurity; }
        }

        public string GroupName
        {
            get { return this.WorkflowDocument.Definition.RuleSelectName; }
        }

        public string UserId
        {
            get { return this._userId; }
            set
            {
                // Only a real change clears the cached rules and rebinds; assigning the same id
                // again does nothing.
                if (this._userId != value)
                {
                    this._userId = value;
                    this._groups = null;
                    this.DataBind();
                }
            }
        }

        protected List<WorkflowRule> UserAssignedRules
        {
            get
            {
                if (this._groups == null)
                {
                    // Membership.GetUser() returns the logged-in user, so an empty UserId means
                    // whoever made the request.
                    string userId = string.IsNullOrEmpty(this.UserId) ? System.Web.Security.Membership.GetUser().UserName : this.UserId;
                    var query = HibernateQuery.Query<WorkflowUserPermission>(SessionBuilderFactory.CurrentBuilder)
                        .Where(t => (t.Permission & WorkflowPermission.Inquiry) == WorkflowPermission.Inquiry && t.User.UserId == userId)
                        .Select(t => t.WorkflowRule);

                    // ToList runs the query now, so later reads of the cached list do not query
                    // again.
                    this._groups = query.ToList();
                }
                return this._groups;
            }
        }

        #endregion

        #region Page Events

        protected void Page_Load(object sender, EventArgs e)
        {
            this.DataBind();
        }

        #endregion

        #region Public Functions

        public void Save()
        {
            string value = this.GroupDropDown.SelectedValue;
            // An empty selection leaves the document's current rule untouched; otherwise the value
            // is converted to the integer rule id and the rule is loaded by that id.
            if (!string.IsNullOrEmpty(value))
            {
                int id = Converter.ConvertTo<int>(value);
                this.WorkflowDocument.WorkflowRule = HibernateQuery.Retrieve<WorkflowRule>(SessionBuilderFactory.CurrentBuilder, id);
            }
        }

        #endregion

        #region Private Functions

        #region Events

        protected void Page_PreRender(object sender, EventArgs e)
        {
            // Preselects the rule the document holds at render time; with no rule the list keeps
            // its default selection.
            if (this.WorkflowDocument.WorkflowRule != null)
            {
                ControlHelperFunctions.SetDropDownSelectedItem(this.GroupDropDown, this.WorkflowDocument.WorkflowRule.Id.ToString());
            }

            this.GroupDropDown.Enabled = !this.ReadOnly;

            this.RegisterInitScript();

            // The fixed key means groupInitScript() is registered once per page, even when the
            // page holds several of these controls.
            ScriptManager.RegisterStartupScript(this.Page, typeof(Page), INIT_SCRIPT_ID, INIT_SCRIPT, true);
        }
        #endregion

        #region GroupSelector
        private void RegisterInitScript()
        {

        }
        #endregion

        private ContextOptions CreateContextOptions()
        {
            return new ContextOptions()
            {
                DependencyGroup = string.Empty,
                FieldId = WKFLOW_GROUP_FIELD_ID,
                ForceUpdate = false,
                Formula = string.Empty,
                MustSelect = true,
                ReadOnly = false,
                RecordId = string.Empty,
                UniqueClientContextID = "-" + WKFLOW_GROUP_FIELD_ID
            };
        }
        #endregion
    }
}
