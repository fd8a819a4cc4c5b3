/*
 * On first load only, points the FormViewer control at the current instance's form name and the
 * current transaction.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Pelrobex.IManWebUI.Workflow.WorkflowControls;
using Pelrobex.Utils.Entities;

namespace Pelrobex.IManWebUI.Workflow
{
    public partial class FormViewerPage : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks leave the viewer's form and transaction settings untouched.
            if(!IsPostBack)
            {
                FormViewer.FormLocation = WorkflowDocumentHelper.CurrentInstance.FormName;
                FormViewer.Transaction = WorkflowDocumentHelper.CurrentTransaction;
            }
        }   

    }
}
