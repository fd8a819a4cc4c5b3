/*
 * Lets a user pick a workflow instance from a drop-down and passes the matching stored instance to
 * the instance admin control on every request. Data binding runs only on the first request.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Workflow;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;


namespace Pelrobex.IManWebUI.Test
{
    public partial class WorkflowInstanceAdminTest : System.Web.UI.Page
    {
        protected WorkflowInstance WorkflowInstance
        {
            get
            {
                // Each read queries by the drop-down's selected value and caches nothing; an empty
                // selection makes Convert.ToInt32 throw FormatException.
                Int32 wkflowId = Convert.ToInt32(WorkflowInstanceDropDown.SelectedValue);
                return HibernateQuery.Retrieve<WorkflowInstance>(SessionBuilderFactory.CurrentBuilder, wkflowId);
            }
        }

        protected IList<WorkflowInstance> WorkflowInstances
        {
            get
            {
                return HibernateQuery.RetrieveAll<WorkflowInstance>(SessionBuilderFactory.CurrentBuilder);
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                this.DataBind();
            }

            // Assigned on every request, so the admin control follows whatever instance is
            // currently selected.
            WorkflowInstanceAdmin.WorkflowInstance = WorkflowInstance;

        }


    }
}
