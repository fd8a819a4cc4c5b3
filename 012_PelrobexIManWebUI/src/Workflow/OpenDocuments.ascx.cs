/*
 * A user control that lists the documents of the current workflow instance waiting for the
 * signed-in user's authorisation, in a jqGrid. When the grid requests data through its AJAX
 * callback, the documents are queried, turned into a table and stored in the session, and the grid
 * is bound from that session value. The header text is built from the current instance's
 * description on every load. ResetSessionVars clears the stored table.
 */
namespace Pelrobex.IManWebUI.Workflow
{
    using System;
    using System.Linq;

    using Pelrobex.IManWebUI.Resources;
    using Pelrobex.Membership;
    using Pelrobex.Resources;
    using Pelrobex.Utils.Entities;
    using Pelrobex.Utils.OM;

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

        /// <summary>
        /// The documents of this instance that wait for the signed-in user's authorisation (the requests posted to the
        /// user).
        /// </summary>
        private void QueryOutstandingItemsGrid()
        {
            string userId = MembershipHelper.GetCurrentUserId();
            int instanceId = WorkflowDocumentHelper.CurrentInstance.Id;
            // Reads the current instance's Id from the session, so CurrentInstance must be set
            // before this runs. The query keeps actions with Posted status for this user and
            // instance and returns their documents.
            var documents = HibernateQuery.Query<WorkflowAction>(SessionBuilderFactory.CurrentBuilder)
                .Where(t => t.UserId == userId && t.Status == WorkflowDocumentStatus.Posted && t.Document.Instance.Id == instanceId)
                .Select(t => t.Document)
                .ToList();
            // The grid reads its rows back from this session entry rather than from the local
            // list, so the two calls must run in this order.
            HttpSessionHelper.SetSessionVariable(CURRENT_ITEMS_GRID_DS_SESS_VAR, WorkflowDocumentHelper.DocumentTable(documents));
            BindOutstandingItemsGrid();
        }

        private void BindOutstandingItemsGrid()
        {
            // Binding happens only during a data-request callback, so on other loads the grid is
            // left unbound.
            if (OutstandingItemsGrid.AjaxCallBackMode == AjaxCallBackMode.RequestData)
            {
                OutstandingItemsGrid.DataSource = HttpSessionHelper.GetSessionVariable(this, CURRENT_ITEMS_GRID_DS_SESS_VAR);
                OutstandingItemsGrid.DataBind();
            }
        }

        private void SetHeader()
        {
            // IManAdmin.WKFLOW_HDR_APPROVE is a format string whose {0} receives the instance
            // description.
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
