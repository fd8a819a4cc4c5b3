using System;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	/// <summary>
	/// Represents the event data for the GridControl.RecordDoubleClick event.
	/// </summary>
	public class RecordDoubleClickEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RecordDoubleClickEventArgs"/> class.
		/// </summary>
		/// <param name="cell">Row Cell on which Double Click has occurred</param>
		public RecordDoubleClickEventArgs(GridCell cell)
		{
            Row = cell.Row;
            Cell = cell;	
		}

		/// <summary>
		/// Gets or sets the Row that the App User double clicked for which further logic needs to be processed.
		/// </summary>
		/// <value>The grid row.</value>
		public GridRow Row
		{
            get;
            set;
		}

		/// <summary>
		/// Gets or sets the GridCell that the App User double clicked for which further logic needs to be processed.
		/// </summary>
		/// <value>The grid cell.</value>
		public GridCell Cell
		{
            get;
            set;
		}
	}

}
