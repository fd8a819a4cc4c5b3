namespace Pelrobex.IManWebUI.Workflow
{
    using System;

    using Pelrobex.IManWebUI.Resources;

    using Trirand.Web.UI.WebControls;
    using System.Web.UI;

    public partial class OpenDocuments : System.Web.UI.UserControl, ISessionVariableForm
    {
        private const string GRP_FLD = "Group";
        private const string CURRENT_ITEMS_GRID_DS_SESS_VAR = "OutstandingItemsGridDataSource";

        protected System.Web.UI.HtmlControls.HtmlGenericControl HeaderLabel;
        protected JQGrid OutstandingItemsGrid;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Hide Group column in outstanding item grid. This should override any other group settings.
            OutstandingItemsGrid.Columns.FromDataField(GRP_FLD).Visible = false;

            if (OutstandingItemsGrid.AjaxCallBackMode == AjaxCallBackMode.RequestData)
            {
                this.QueryOutstandingItemsGrid();
            }

            this.SetHeader();            
        }

        private void BindOutstandingItemsGrid()
        {
            if (OutstandingItemsGrid.AjaxCallBackMode == AjaxCallBackMode.RequestData)
            {
                OutstandingItemsGrid.DataSource = HttpSessionHelper.GetSessionVariable(this, CURRENT_ITEMS_GRID_DS_SESS_VAR);
                OutstandingItemsGrid.DataBind();
            }
        }

        private void SetHeader()
        {
            HeaderLabel.InnerText = string.Format(IManAdmin.WKFLOW_HDR_APPROVE, WorkflowDocumentHelper.CurrentInstance.Description);
        }

        #region Implementation of ISessionVariableForm

        public void ResetSessionVars()
        {
            HttpSessionHelper.SetSessionVariable(CURRENT_ITEMS_GRID_DS_SESS_VAR, null);            
        }

        #endregion
    }
}
