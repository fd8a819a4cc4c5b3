/*
 * Row header cell model that reuses the merging header cell but fixes its preferred width.
 */
using System;
using System.Drawing;
using System.Windows.Forms; 

using Syncfusion.Windows.Forms.Grid;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    [Serializable]
	public class GridTableRowHeaderCellModel : GridTableHeaderCellModel
	{
		public GridTableRowHeaderCellModel(GridModel grid) 
			: base(grid)
		{
		}
		#region Serialization Support
        protected GridTableRowHeaderCellModel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
		#endregion

		protected override Size OnQueryPrefferedClientSize(Graphics g, int rowIndex, int colIndex, GridStyleInfo style, GridQueryBounds queryBounds)
		{
			Size s = base.OnQueryPrefferedClientSize (g, rowIndex, colIndex, style, queryBounds);
			// The parent's padded height is kept while the width is set to 34 whatever the
			// content, so 54 by 20 becomes 34 by 20.
			return new Size(34, s.Height);
		}
	}
}
