using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using System.Collections.Generic;
using System.Data;

namespace Pelrobex.IManWebUI
{
    public class GridUtils
    {
        /// <summary>
        /// Swaps the current record one place up or down in the DataTable bound as the grid's
        /// DataSource. The grid's source index must equal the row index in that table. With no
        /// current record, a direction other than Up or Down, or when already at the first or last
        /// row, nothing changes.
        /// </summary>
        public static void MoveRecordPosition(GridGroupingControl grid, GridRecordMoveDirection moveDirection)
        {

            Record currentRecord = grid.Table.CurrentRecord;

            if (currentRecord != null)
            {
                DataTable dataTable = (DataTable)grid.DataSource;
                int currentIndex = currentRecord.GetSourceIndex();

                if ((moveDirection != GridRecordMoveDirection.Up && moveDirection != GridRecordMoveDirection.Down) ||
                    (moveDirection == GridRecordMoveDirection.Up && currentIndex == 0) ||
                    (moveDirection == GridRecordMoveDirection.Down && currentIndex == dataTable.Rows.Count - 1))
                {
                    return;
                }
                
                DataRow row = dataTable.Rows[currentIndex];
                // The values are copied into a new row before the old one is removed. The
                // reinserted row is therefore a new DataRow, not the original.
                DataRow newRow = dataTable.NewRow();
                newRow.ItemArray = row.ItemArray;
                dataTable.Rows.Remove(row);

                int pageSize = grid.PageSize;
                int currentPage = grid.CurrentPage;
                int newPosition = moveDirection == GridRecordMoveDirection.Up ? currentIndex - 1 : currentIndex + 1;

                // Calculate the position within the new page
                int newPositionOnNewPage = (newPosition + 1) % pageSize;

                if (moveDirection == GridRecordMoveDirection.Up && newPositionOnNewPage == 0 && currentPage > 0)
                {
                    // If moving up and the new row would be the last row on the previous page, move up one page
                    grid.MovePreviousPage();
                }
                else if (moveDirection == GridRecordMoveDirection.Down && newPositionOnNewPage == 1)
                {
                    // If moving down and the new row would be the first row on the next page, move down one page
                    grid.MoveNextPage();
                }

                dataTable.Rows.InsertAt(newRow, newPosition);

                grid.Table.Reload();

                // After Reload, Records is indexed by newPosition, the same index used for the
                // table row.
                grid.Table.Records[newPosition].SetCurrent();
            }
        }

    }
}
