/*
 * Pairs a grid cell with the CommandEventArgs raised inside it, so a handler can read both the
 * cell and the original command name and argument.
 */
using System;
using System.Web.UI.WebControls;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	internal class CellCommandEventArgs : EventArgs
	{
		private GridCellBase gridCell;
		private CommandEventArgs cmdArgs;

		public CellCommandEventArgs(GridCellBase gridCell, CommandEventArgs cmdArgs)
		{
			this.gridCell = gridCell;
			this.cmdArgs = cmdArgs;
		}

		public GridCellBase GridCell
		{
			get { return gridCell; }
		}

		public CommandEventArgs OriginalEventArgs
		{
			get { return cmdArgs; }
		}
	}

}
