using System.ComponentModel;
using System.Web;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{   
    /// <summary>
    /// Provides data for the FilterTextChanged and FilterTextChanging events of the FilterTextBox class.
    /// </summary>
    /// <seealso cref="GridColumnDescriptor"/>
    public class FilterTextChangedEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Set by either constructor and never changed afterwards; the event args expose it
        /// read-only.
        /// </summary>
        private GridColumnDescriptor _colDesc;
        private string _filterString;
        /// <summary>
        /// Stays null when the two-argument constructor is used, so handlers must allow a null
        /// FilterType.
        /// </summary>
        private string _filterType;



        /// <summary>
        /// Initializes a new instance of the <see cref="FilterTextChangedEventArgs"/> class.
        /// </summary>
        /// <param name="filterString">The filterString contains SQL wildcards like * for Like operation and = for Equals operation.</param>
        /// <param name="column">The column is the instance of GridColumnDescriptor to which the filter is applied.</param>
        public FilterTextChangedEventArgs(string filterString, GridColumnDescriptor column)
        {
            this._colDesc = column;
            this._filterString = filterString;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterTextChangedEventArgs"/> class.
        /// </summary>
        /// <param name="filterString">The filterString contains SQL wildcards like * for Like operation and = for Equals operation.</param>
        /// <param name="column">The column is the instance of GridColumnDescriptor to which the filter is applied.</param>
        /// <param name="filterType">The filter type used for the filter text.</param>
        public FilterTextChangedEventArgs(string filterString, GridColumnDescriptor column, string filterType)
            : this(filterString, column)
        {
            // The column and filter string are assigned first by the chained constructor; only the
            // filter type is added here.
            this._filterType = filterType;
        }

        /// <summary>
        /// Gets the Column Description associated with the filter.
        /// </summary>
        /// <value>The column.</value>
        /// <seealso cref="GridColumnDescriptor"/>
        public GridColumnDescriptor Column
        {
            get
            {
                return this._colDesc;
            }
        }

        /// <summary>
        /// Gets the value which determines the applied filter on the filter bar.
        /// </summary>
        /// <value>The filter string.</value>
        public string FilterString
        {
            get
            {
                return this._filterString;
            }
        }

        /// <summary>
        /// Gets the type of the filter.
        /// </summary>
        /// <value>The type of the filter.</value>
        public string FilterType
        {
            get
            {
                // Null when the instance came from the constructor without a filter type.
                return this._filterType;
            }
        }
    }
}
