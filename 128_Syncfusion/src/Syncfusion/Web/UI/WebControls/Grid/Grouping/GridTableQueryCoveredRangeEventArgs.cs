/*
 * Event data that adds the GridTable being queried to the row and column index, and optionally the
 * covered range, passed to GridQueryCoveredRangeEventArgs.
 */
namespace Syncfusion.Web.UI.WebControls.Grid.Grouping {
    using Syncfusion.Windows.Forms.Grid;


    public class GridTableQueryCoveredRangeEventArgs : GridQueryCoveredRangeEventArgs {


        #region --------------constructor

        /// <summary>
        /// Set only by the constructors and exposed read-only through Table.
        /// </summary>
        GridTable table;

        public GridTableQueryCoveredRangeEventArgs(GridTable table, int rowIndex, int colIndex)
            : base(rowIndex, colIndex) {
            this.table = table;
        }

        public GridTableQueryCoveredRangeEventArgs(GridTable table, int rowIndex, int colIndex, GridRangeInfo range)
            : base(rowIndex, colIndex, range) {
            this.table = table;
        }

        #endregion ------------constructor

        #region --------------public

        /// <summary>
        /// Gets the table
        /// </summary>
        public GridTable Table
        {
            get
            {
                return table;
            }
        }

        #endregion ------------public
    } 
}
