using System;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// Represents the event data for the GridControl Engine ClientEventQueueAction event.
    /// </summary>
    internal class ProcessClientEventArgs : EventArgs
    {
        private ClientEventAction action;
        private GridTable table;
        private GridColumnDescriptor columnDescriptor;
        private bool handled;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessClientEventArgs"/> class.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="gt">The gt.</param>
        /// <param name="gcd">The GCD.</param>
        public ProcessClientEventArgs(ClientEventAction action, GridTable gt, GridColumnDescriptor gcd)
        {
            // Handled is not set here and starts false.
            Action = action;
            Table = gt;
            ColumnDescriptor = gcd;
        }

        /// <summary>
        /// Gets or sets the table.
        /// </summary>
        /// <value>The table.</value>
        public GridTable Table
        {
            // Every member is settable, so a handler can change the action, table or column that
            // later processing sees.
            get { return table; }
            set { table = value; }
        }

        /// <summary>
        /// Gets or sets the column descriptor.
        /// </summary>
        /// <value>The column descriptor.</value>
        public GridColumnDescriptor ColumnDescriptor
        {
            get { return columnDescriptor; }
            set { columnDescriptor = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [handled].
        /// </summary>
        /// <value><c>true</c> if [handled]; otherwise, <c>false</c>.</value>
        public bool Handled
        {
            get { return handled; }
            set { handled = value; }
        }

        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        /// <value>The action.</value>
        public ClientEventAction Action
        {
            get { return action; }
            set { action = value; }
        }
    }

}
