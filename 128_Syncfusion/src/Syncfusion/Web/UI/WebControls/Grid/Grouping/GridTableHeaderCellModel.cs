/*
 * Static header cell model that turns on cell merging when it is constructed and pads its
 * preferred client size by 4 in width and 2 in height.
 */
using System;
using System.Drawing;
using System.Windows.Forms; 

using Syncfusion.Windows.Forms.Grid;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    [Serializable]
	public class GridTableHeaderCellModel : GridStaticCellModel
	{
		public GridTableHeaderCellModel(GridModel grid) 
			: base(grid)
		{
			AllowMerging = true;
		}
		#region Serialization Support
        protected GridTableHeaderCellModel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
		#endregion

		protected override Size OnQueryPrefferedClientSize(Graphics g, int rowIndex, int colIndex, GridStyleInfo style, GridQueryBounds queryBounds)
		{
			Size s = base.OnQueryPrefferedClientSize (g, rowIndex, colIndex, style, queryBounds);
			// For example, a base size of 50 by 18 becomes 54 by 20.
			return new Size(s.Width + 4, s.Height + 2);
		}
	}
}
