using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	/// <summary>
	/// Represents the event data for the GridDataSourceControl.RowDeleted event.
	/// </summary>
    public class GridDataSourceControlRowDeletedEventArgs : EventArgs
    {
        /// <summary>
        /// Keys and Values start null and are filled either lazily by their getters or by SetKeys
        /// and SetValues.
        /// </summary>
        private int affectedRows;
        private Exception exception;
        private bool exceptionHandled;
        private IOrderedDictionary keys;
        private IOrderedDictionary values;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridDataSourceControlRowDeletedEventArgs"/> class.
        /// </summary>
        /// <param name="affectedRows">The affected rows.</param>
        /// <param name="e">The e.</param>
        public GridDataSourceControlRowDeletedEventArgs(int affectedRows, Exception e)
        {
            // ExceptionHandled always starts false, whether or not an exception was passed in.
            this.affectedRows = affectedRows;
            exceptionHandled = false;
            exception = e;
        }

        /// <summary>
        /// Gets the number of records affected by the operation.
        /// </summary>
        /// <value>The number of records affected by the operation.</value>
        public int AffectedRows
        {
            get { return affectedRows; }
        }

        /// <summary>
        /// Gets the exception that was thrown. This Exception would be not null 
        /// if an exception occurred during the logged operation, and null if the operation was successful.
        /// </summary>
        /// <value>The exception.</value>
        public Exception Exception
        {
            get { return exception; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the exception has been handled. If this property is true, 
        /// then you check the Exception property to verify that the 
        /// value of the Exception property is not null and then finish the operation.
        /// </summary>
        /// <value>
        /// <c>true</c> if the exception has been handled; otherwise, <c>false</c>.
        /// </value>
        public bool ExceptionHandled
        {
            get { return exceptionHandled; }
            set { exceptionHandled = value; }
        }

        /// <summary>
        /// Gets a dictionary of key name/value parameters for a row that was deleted.
        /// This group of parameters is also known as DataKeys.
        /// </summary>
        /// <value>The keys.</value>
        public IOrderedDictionary Keys
        {
            get
            {
                // Created on first read, so handlers always get a dictionary. Anything added here
                // is dropped if SetKeys replaces it afterwards.
                if (keys == null)
                {
                    keys = new OrderedDictionary();
                }
                return keys;
            }
        }

        /// <summary>
        /// Gets a dictionary of non-key field name/value parameters for a row that was deleted. 
        /// This group of parameters is also known as OldValues.
        /// </summary>
        /// <value>The values.</value>
        public IOrderedDictionary Values
        {
            get
            {
                // Same lazy creation as Keys; entries added before SetValues is called are
                // replaced along with the dictionary.
                if (values == null)
                {
                    values = new OrderedDictionary();
                }
                return values;
            }
        }

        /// <summary>
        /// Stores the reference as given. A null argument restores lazy creation of an empty
        /// dictionary on the next read.
        /// </summary>
        internal void SetKeys(IOrderedDictionary keys)
        {
            this.keys = keys;
        }

        internal void SetValues(IOrderedDictionary values)
        {
            this.values = values;
        }
    }

}
