/*
 * Builds a GridListControl child on a new GridTableListControlModel. It exposes that model's table
 * through ITableProvider by casting Model back to that type.
 */
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    public class GridTableListControlChild : GridListControlChild, ITableProvider
    {
        public GridTableListControlChild(GridListControl listControl)
            : base(listControl, new GridTableListControlModel())
        {

        }

        #region ITableProvider Members

        public Table GetTable()
        {
            return ((GridTableListControlModel)this.Model).GetTable();
        }

        #endregion
    }
}
