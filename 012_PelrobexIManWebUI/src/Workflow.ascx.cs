/*
 * Declares the handler delegate for workflow edit-mode changes, taking a sender and
 * WorkflowEditModeChangeEventArgs, and an enum of its two modes: Editing and Saving.
 */
using Pelrobex.Utils.OM;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Pelrobex.Utils.Entities;
using Pelrobex.Workflow;
using RealUtll;
using Pelrobex.JobDefinition;

namespace Pelrobex.IManWebUI
{
    public delegate void WorkflowEditModeChange(object sender, WorkflowEditModeChangeEventArgs e);
    public enum WorkflowEditModeChangeEnum { Editing, Saving }
}
