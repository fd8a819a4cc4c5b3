using System;
using System.Web.UI.WebControls;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	/// <summary>
	/// Represents the event data for the <see cref="GridControl.RowCustomCommand"/> event or <see cref="GridControl.CellCustomCommand"/> event. 
	/// </summary>
	public class TemplateCommandEventArgs : EventArgs
	{
		private GridRow gridRow;
		private GridCellBase gridCell;
        private CommandEventArgs orgEventArgs;

		/// <summary>
		/// Initializes a new instance of the <see cref="TemplateCommandEventArgs"/> class.
		/// </summary>
		/// <param name="gridRow">The grid row.</param>
		/// <param name="gridCell">The grid cell.</param>
		/// <param name="orgEventArgs">The org event args.</param>
        public TemplateCommandEventArgs(GridRow gridRow, GridCellBase gridCell, CommandEventArgs orgEventArgs)
		{
			this.gridRow = gridRow;
			this.gridCell = gridCell;
			this.orgEventArgs = orgEventArgs;
		}

		/// <summary>
		/// Gets a reference to a <see cref="GridRow"/> instance  that represents the row on which the event occurred.
		/// </summary>
		/// <value>The grid row.</value>
		public GridRow GridRow
		{
			get { return this.gridRow; }
		}

		/// <summary>
		/// Gets a reference to a <see cref="GridCell"/> instance  that represents the cell on which the event occurred.
		/// This property will be null when <see cref="GridControl.RowCustomCommand"/> event has occurred. This property value would be not null when 
		/// <see cref="GridControl.CellCustomCommand"/> event has occurred.
		/// </summary>
		/// <value>The grid cell.</value>
		public GridCellBase GridCell
		{
			get { return this.gridCell; }
		}
 
		/// <summary>
		/// Gets the Command Name of the command tag in the cell that caused the event.
		/// This properties points to the CommandName property of the <see cref="T:System.Web.UI.WebControls.CommandEventArgs"/> 
		/// </summary>
		/// <value>The name of the command.</value>
		public string CommandName
		{
			// Reads through the stored CommandEventArgs, so constructing this class with null
			// original arguments makes this getter and CommandArgument throw.
			get { return orgEventArgs.CommandName; }
		}

		/// <summary>
		/// Gets the Command Argument of the command tag in the cell that caused the event.
		/// This properties points to the CommandArgument property of the <see cref="T:System.Web.UI.WebControls.CommandEventArgs"/>.
		/// </summary>
		/// <value>The command argument.</value>
		public object CommandArgument
		{
			get { return orgEventArgs.CommandArgument; }
		}
	}

}
