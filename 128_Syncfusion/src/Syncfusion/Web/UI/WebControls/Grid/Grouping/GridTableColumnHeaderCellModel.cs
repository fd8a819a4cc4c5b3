/*
 * Header cell model that shows a column's Description from the grid's column styles in place of
 * the normal formatted text when that description is non-empty. It also reports a preferred size
 * 12 units wider than the base header cell.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms; 

using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Grouping;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    [Serializable]
	public class GridTableColumnHeaderCellModel : GridHeaderCellModel
	{
		public GridTableColumnHeaderCellModel(GridModel grid) 
			: base(grid)
		{
		}
		#region Serialization Support
        protected GridTableColumnHeaderCellModel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
		#endregion

        public override string GetFormattedText(GridStyleInfo style, object value, int textInfo)
		{
			// The column index comes from the style's identity through a direct cast, which throws
			// for any identity that is not a GridStyleInfoIdentity.
			GridStyleInfo gs = Grid.ColStyles[((GridStyleInfoIdentity)style.Identity).ColIndex];
			string t = gs.Description;
			if(t.Length > 0)
				return t;

            return base.GetFormattedText(style, value, textInfo);
		}

		protected override Size OnQueryPrefferedClientSize(Graphics g, int rowIndex, int colIndex, GridStyleInfo style, GridQueryBounds queryBounds)
		{
            Size s = base.OnQueryPrefferedClientSize(g, rowIndex, colIndex, style, queryBounds);
			// For example, a base width of 60 becomes 72.
			s.Width += 12;
			return s;
		}

	}
}
