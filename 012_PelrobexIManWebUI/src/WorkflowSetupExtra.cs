using System;
using Syncfusion.Web.UI.WebControls.Shared;

namespace Pelrobex.IManWebUI
{
	/// <summary>
	/// Raised when the grid starts editing a record and again after a record is saved.
	/// </summary>
	public delegate void WorkflowEditModeChange(
		Object sender, WorkflowEditModeChangeEventArgs e);

	public class WorkflowEditModeChangeEventArgs
	{
		public WorkflowEditModeChangeEnum WorkflowEditModeChange { get; set; }
	}
}
