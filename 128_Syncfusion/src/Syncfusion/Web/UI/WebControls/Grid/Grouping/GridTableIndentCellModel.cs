/*
 * Cell model with no behaviour beyond its base, declared serializable with a grid constructor and
 * a serialization constructor that both forward to the base.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms; 

using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Grouping;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    [Serializable]
	public class GridTableIndentCellModel : GridCellModelBase
	{
		public GridTableIndentCellModel(GridModel grid) 
			: base(grid)
		{
		}
		#region Serialization Support
        protected GridTableIndentCellModel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
