using System;
using System.Web.UI.WebControls;
using Syncfusion.Grouping;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	/// <summary>
	/// Represents the event data for the GridControl.RowDataBound event.
	/// </summary>
	public class RowDataBoundEventArgs : EventArgs
	{
		private TableRow _row;
		private Element _element;

		/// <summary>
		/// Initializes a new instance of the <see cref="RowDataBoundEventArgs"/> class.
		/// </summary>
		/// <param name="tRow">The row.</param>
		/// <param name="elem">The element.</param>
		public RowDataBoundEventArgs(TableRow tRow, Element elem)
		{
            _element = elem;
            _row = tRow;
		}

		/// <summary>
		/// Gets a reference that holds the row control that is about to be data bound and rendered.
		/// </summary>
		public GridRow Row
		{
			// Uses as, so this returns null when the bound row is a plain TableRow and not a
			// GridRow. The raw row is not exposed otherwise.
			get { return _row as GridRow; }
		}

		/// <summary>
		/// Gets a reference that holds the current Data Element object representing the row.
		/// </summary>
		/// <value>The element.</value>
		public Element Element
		{
			get { return _element; }
		}
	}
}
