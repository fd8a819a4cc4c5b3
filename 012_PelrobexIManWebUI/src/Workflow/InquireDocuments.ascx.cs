/*
 * Searches the current instance's workflow documents in two steps. An ordinary request sets the
 * header, rebinds the status and field dropdowns, and when the postback target is
 * "runDocumentInquiry" runs the query and stores the result table in session. A later grid
 * callback asking for data reads that table from session and binds it. ResetSessionVars clears the
 * stored table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.DynamicUI;
using Pelrobex.IManWebUI.Workflow.WorkflowControls;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Pelrobex.Workflow;

namespace Pelrobex.IManWebUI.Workflow
{
    public partial class InquireDocuments : UserControl, ISessionVariableForm
    {
        #region Constants

        /// <summary>
        /// Session key written by QueryItemsGrid and ResetSessionVars and read by BindItemsGrid.
        /// </summary>
        private const string CURRENT_ITEMS_GRID_DS_SESS_VAR = "InquiryGridDataSource";

        #endregion

        #region Constants

        private const string GRP_FLD = "Group";

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // None marks a normal page request; RequestData marks the grid asking for rows, which
            // are served from the table stored earlier.
            if (ItemsGrid.AjaxCallBackMode == Trirand.Web.UI.WebControls.AjaxCallBackMode.None)
            {
                this.SetHeader();
                this.BindDropDown(DocumentFieldsDD);
                this.BindDropDown(DocumentStatusDD);
                
                // Runs after the dropdowns are rebound so the query reads the restored selections.
                this.ProcessPostBack();
            }
            if (ItemsGrid.AjaxCallBackMode == Trirand.Web.UI.WebControls.AjaxCallBackMode.RequestData)
            {
                BindItemsGrid();
            }
        }

        private void ProcessPostBack()
        {
            string _eventTarget = this.Request.Params.Get("__EVENTTARGET");
            string _eventArgument = this.Request.Params.Get("__EVENTARGUMENT");

            _eventTarget = _eventTarget == null ? string.Empty : _eventTarget;
           
            // Any other postback leaves the stored table as it was.
            if (_eventTarget == "runDocumentInquiry")
            {
                QueryItemsGrid();
            }
        }

        protected List<KeyValuePair<WorkflowDocumentStatus, string>> GetDocumentStatus()
        {
            WorkflowDocumentStatus[] required;

            // Dynamic-length transforms offer Saved, Approved and Posted; all others also offer
            // Deleted, listed first.
            if (WorkflowDocumentHelper.CurrentTransformDefinition.TransformType == TransformTypes.DYNAMIC_LENGTH)
            {
                required = new WorkflowDocumentStatus[] 
                { 
                    WorkflowDocumentStatus.Saved, 
                    WorkflowDocumentStatus.Approved, 
                    WorkflowDocumentStatus.Posted,
                };
            }
            else
            {
                required = new WorkflowDocumentStatus[] 
                { 
                    WorkflowDocumentStatus.Deleted,
                    WorkflowDocumentStatus.Saved, 
                    WorkflowDocumentStatus.Approved, 
                    WorkflowDocumentStatus.Posted,
                };
            }
            
            var enumArray = new List<KeyValuePair<WorkflowDocumentStatus, string>>();
            foreach (var r in required)
            {
                // The value is the enum member and the text its resource name.
                enumArray.Add(new KeyValuePair<WorkflowDocumentStatus,string>(r, ResourceEnumConverter.ConvertToString(r)));
            }
            return enumArray;
        }

        protected ListItemCollection GetDocumentFields()
        {
            ListItemCollection items = new ListItemCollection();

            var transDef = WorkflowDocumentHelper.CurrentTransformDefinition;

            foreach (var topFld in transDef.TopRecordDefinition)
            {
                // Fields that give no UI instance are skipped, and checkbox and lookup fields are
                // left out; the item value is the field name that DocumentListFilter later
                // receives.
                var udc = DynamicUIFactory.GenerateUIInstance(new TransformRecordFieldDynamicField(topFld));
                if (udc != null)
                {
                    if (udc.FieldType != DynamicFieldType.eCheckBox && udc.FieldType != DynamicFieldType.eLookup)
                        items.Add(new ListItem(udc.FormattedName, topFld.Name));
                }
            }

            return items;
        }

        #region Page Setup Func

        private void SetHeader()
        {
            HeaderLabel.InnerText = string.Format(Pelrobex.IManWebUI.Resources.IManAdmin.WKFLOW_HDR_DOC_INQUIRY,
                WorkflowDocumentHelper.CurrentInstance.Description);
        }
        #endregion

        #region Documents Grid

        #region Method Execution Wrappers

        private T Cast<T>(object obj, T type)
        {
            // The second argument is never read; it only lets the compiler infer T, for example
            // from an anonymous-type sample.
            return (T)obj;
        }

        #endregion

        /// <summary>
        /// Runs the inquiry: this instance's documents in the chosen status, with the document number typed (when one
        /// is) and the chosen field holding the value typed (026's document filter).
        /// </summary>
        private void QueryItemsGrid()
        {
            int instanceId = WorkflowDocumentHelper.CurrentInstance.Id;
            // Enum.Parse reads the member name in the status dropdown's value and throws if it is
            // empty or unknown.
            var status = (WorkflowDocumentStatus)Enum.Parse(typeof(WorkflowDocumentStatus), DocumentStatusDD.SelectedValue);
            string documentNumber = DocumentNumberTb.Text.Trim();
            // Instance and status are filtered in the database; after ToList the document number
            // is compared in memory. An empty number after Trim matches all, and "  INV-7 " must
            // equal NaturalId "INV-7" exactly.
            var documents = HibernateQuery.Query<WorkflowDocument>(SessionBuilderFactory.CurrentBuilder)
                .Where(t => t.Instance.Id == instanceId && t.Status == status)
                .ToList()
                .Where(t => documentNumber.Length == 0 || t.NaturalId == documentNumber)
                .ToList();
            // The selector gives the filter each item's Document so field values are read from it.
            DocumentListFilter.Filter(WorkflowDocumentHelper.CurrentTransformDefinition, documents, DocumentFieldsDD.SelectedValue,
                DocumentFieldsSearchTb.Text, o => ((WorkflowDocument)o).Document);
            // The table is only stored here; it reaches the grid on its next data callback.
            HttpSessionHelper.SetSessionVariable(CURRENT_ITEMS_GRID_DS_SESS_VAR, WorkflowDocumentHelper.DocumentTable(documents));
        }

        private void BindItemsGrid()
        {
            if (ItemsGrid.AjaxCallBackMode == Trirand.Web.UI.WebControls.AjaxCallBackMode.RequestData)
            {
                // The source is whatever the last query stored, or null before any query or after
                // ResetSessionVars.
                ItemsGrid.DataSource = HttpSessionHelper.GetSessionVariable(this, CURRENT_ITEMS_GRID_DS_SESS_VAR);
                ItemsGrid.DataBind();
            }
        }

        #endregion

        private void BindDropDown(DropDownList dd)
        {
            // DataBind rebuilds the items and loses the selection, so it is saved first and
            // restored after; an empty selection is not restored.
            string currentSelection = dd.SelectedValue;

            dd.DataBind();

            // Restore current Selection
            if (!string.IsNullOrEmpty(currentSelection))
            {ControlHelperFunctions.SetDropDownSelectedItem(dd, currentSelection); }
        }

        #region ISessionVariableForm Members

        public void ResetSessionVars()
        {
            HttpSessionHelper.SetSessionVariable(CURRENT_ITEMS_GRID_DS_SESS_VAR, null);
        }

        #endregion
    }
}
