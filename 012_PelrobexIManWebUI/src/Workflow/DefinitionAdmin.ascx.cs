/*
 * Code-behind for editing a workflow definition's attribute list in a jqGrid. The definition lives
 * in session through AdminFunctionsHelper, so these grid handlers and DefinitionAdminService work
 * on the same object. Grid add, edit and delete change only that object;
 * DefinitionAdminService.Save later calls Update on it. Every grid handler shows a failure as a
 * validation message in the grid and cancels the row operation.
 */
using System;
using System.ComponentModel;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;

using Pelrobex.Resources.Security;
using System.Security.Permissions;
using Pelrobex.Resources;
using Trirand.Web.UI.WebControls;
using System.Security;
using Pelrobex.Workflow;
using Pelrobex.IManWebUI.Controls;


namespace Pelrobex.IManWebUI.Workflow
{
    public partial class DefinitionAdmin : System.Web.UI.UserControl, ISessionVariableForm
    {
        private const string FIELD_ID = "Id";
        /// <summary>
        /// Keys for reading the posted row values in the grid events below.
        /// </summary>
        private const string FIELD_ATTRIB_ID = "AttributeId";
        private const string FIELD_DESC = "Description";
        private const string FIELD_DEF_VAL = "DefaultValue";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Makes sure a definition exists before any grid callback reads it; after
            // ResetSessionVars or in a new session an empty definition is created.
            if (AdminFunctionsHelper.WorkflowDefinition == null)
            {
                AdminFunctionsHelper.WorkflowDefinition = new WorkflowDefinition();
            }
            // The grid is bound only when it requests data through its AJAX callback, not on every
            // load.
            if (this.AttributeGrid.AjaxCallBackMode == AjaxCallBackMode.RequestData)
            {
                this.BindAttributeGrid();
            }
        }

        #region Attribute Grid Events

        protected void AttributeGrid_RowEditing(object sender, JQGridRowEditEventArgs e)
        {
            try
            {
                string attributeId = e.RowData[FIELD_ATTRIB_ID];
                // The posted AttributeId only locates the attribute; just the default value and
                // description are changed.
                WorkflowAttributeDefinition definition = AdminFunctionsHelper.WorkflowDefinition.AttributeDefinitions[attributeId];
                
                definition.DefaultValue = e.RowData[FIELD_DEF_VAL];
                definition.Description = e.RowData[FIELD_DESC];
            }
            catch (Exception ex)
            {
                this.HandleGridError(ex);
                e.Cancel = true;
            }
        }

        protected void AttributeGrid_RowAdding(object sender, JQGridRowAddEventArgs e)
        {
            try
            {
                WorkflowAttributeDefinition definition = new WorkflowAttributeDefinition()
                {
                    AttributeId = e.RowData[FIELD_ATTRIB_ID],
                    DefaultValue = e.RowData[FIELD_DEF_VAL],
                    Description = e.RowData[FIELD_DESC]
                };

                // Any exception from WorkflowDefinitionManager cancels the add, and its message
                // appears in the grid.
                WorkflowDefinitionManager.AddAttribute(AdminFunctionsHelper.WorkflowDefinition, definition);
            }
            catch (Exception ex)
            {
                this.HandleGridError(ex);
                e.Cancel = true;
            }
        }

        protected void AttributeGrid_RowDeleting(object sender, JQGridRowDeleteEventArgs e)
        {
            try
            {
                // The row key is compared with AttributeId, so the grid's key column must hold
                // that id.
                string attributeId = e.RowKey;
                WorkflowAttributeDefinition definition = null;
                
                // The loop keeps the last match; if no attribute matches, definition is still null
                // when passed to DeleteAttribute.
                foreach (WorkflowAttributeDefinition i in AdminFunctionsHelper.WorkflowDefinition.AttributeDefinitions.Values)
                {
                    if (i.AttributeId == attributeId)
                    {
                        definition = i;
                    }
                }

                WorkflowDefinitionManager.DeleteAttribute(AdminFunctionsHelper.WorkflowDefinition, definition);
            }
            catch (Exception ex)
            {
                this.HandleGridError(ex);
                e.Cancel = true;
            }
        }

        private void BindAttributeGrid()
        {
            // Binds the collection's values, so row order follows its enumeration order.
            this.AttributeGrid.DataSource = AdminFunctionsHelper.WorkflowDefinition.AttributeDefinitions.Values;
            this.AttributeGrid.DataBind();
        }

        private void HandleGridError(Exception exception)
        {
            this.AttributeGrid.ShowEditValidationMessage(exception.Message);
        }
        #endregion

        #region ISessionVariableForm Members
        public void ResetSessionVars()
        {
            // Clearing the session entry makes the next Page_Load start with a fresh, empty
            // definition.
            AdminFunctionsHelper.WorkflowDefinition = null;
        }
        #endregion

        
    }
}
