using System;
using Syncfusion.Web.UI.WebControls.Shared;

namespace Pelrobex.IManWebUI
{
	// the WorkflowEditModeChange delegate is declared in Workflow.ascx.cs

	public class WorkflowEditModeChangeEventArgs
	{
		public WorkflowEditModeChangeEnum WorkflowEditModeChange { get; set; }
	}
}
