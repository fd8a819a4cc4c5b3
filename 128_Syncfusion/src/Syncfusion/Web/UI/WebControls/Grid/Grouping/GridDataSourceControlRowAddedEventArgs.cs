using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{	
	/// <summary>
	/// Represents the event data for the GridDataSourceControl.RowAdded event.
	/// This enables user to handled various conditions that may arise.
	/// </summary>
	public class GridDataSourceControlRowAddedEventArgs : EventArgs
    {
        /// <summary>
        /// The exception and the two flags start false and null as set below; handlers change the
        /// flags, while AffectedRows and Exception stay read-only.
        /// </summary>
        private int affectedRows;
        private Exception exception;
        private bool exceptionHandled;
        private bool keepInEditMode;
        private IOrderedDictionary values;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridDataSourceControlRowAddedEventArgs"/> class.
        /// </summary>
        /// <param name="affectedRows">The affected rows.</param>
        /// <param name="e">The exception that was thrown. This Exception would be not null 
        /// if an exception occurred during the logged operation, and null if the operation was successful.</param>
        public GridDataSourceControlRowAddedEventArgs(int affectedRows, Exception e)
        {
            // The affected row count is stored as given, with no range check, so a negative or
            // zero count passes through unchanged.
            this.affectedRows = affectedRows;
            exceptionHandled = false;
            exception = e;
            keepInEditMode = false;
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
        /// <value>The exception that was thrown. This Exception would be not null 
        /// if an exception occurred during the logged operation, and null if the operation was successful.</value>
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
        /// Gets or sets a value indicating whether [keep in edit mode].
        /// </summary>
        /// <value>
        /// <c>true</c> if [keep in edit mode]; otherwise, <c>false</c>.
        /// </value>
        public bool KeepInEditMode
        {
            get { return keepInEditMode; }
            set { keepInEditMode = value; }
        }

        /// <summary>
        /// Gets a dictionary of name/value parameters for a row. This group of parameters is
        /// also known as NewValues.
        /// </summary>
        /// <value></value>
        public IOrderedDictionary NewValues
        {
            get 
            {
                // Created on first read, so callers never get null. Entries added here are lost if
                // SetNewValues later replaces the dictionary.
                if (values == null)
                {
                    values = new OrderedDictionary();
                }
                return values;
            }
        }

        /// <summary>
        /// Replaces the dictionary by reference. Passing null makes the next read of NewValues
        /// create a fresh empty dictionary.
        /// </summary>
        internal void SetNewValues(IOrderedDictionary newValues)
        {
            values = newValues;
        }
	}
}
