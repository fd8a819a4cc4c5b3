using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	/// <summary>
	/// Represents the event data for the GridDataSourceControl.RowDeleting event.
	/// </summary>
    public class GridDataSourceControlRowDeleteEventArgs : HandledEventArgs
    {
        /// <summary>
        /// Both dictionaries are created lazily and have no setters, so handlers fill them in place
        /// through Keys and Values.
        /// </summary>
        private OrderedDictionary keys;
        private int rowIndex;
        private OrderedDictionary values;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridDataSourceControlRowDeleteEventArgs"/> class.
        /// </summary>
        public GridDataSourceControlRowDeleteEventArgs(int rowIndex) : base(false)
        {
            this.rowIndex = rowIndex;
        }

        /// <summary>
        /// Gets a dictionary of name/value parameters for a row.
        /// This group of parameters is also known as DataKeys.
        /// </summary>
        public IOrderedDictionary Keys
        {
            get
            {
                // Never returns null; the first read creates an empty dictionary.
                if (keys == null)
                {
                    keys = new OrderedDictionary();
                }
                return keys;
            }
        }

        /// <summary>
        /// Gets the index of the row on which the delete process is to be performed.
        /// </summary>
        public int RowIndex
        {
            get
            {
                return rowIndex;
            }
        }

        /// <summary>
        /// Gets an <see cref="T:System.Collections.IOrderedDictionary"/> of non-key field name/value parameters for a 
        /// row. This group of parameters is also known as OldValues.
        /// </summary>
        public IOrderedDictionary Values
        {
            get
            {
                if (values == null)
                {
                    values = new OrderedDictionary();
                }
                return values;
            }
        }
    }

}
