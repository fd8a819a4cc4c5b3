using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.WebControls;

using Syncfusion.Grouping;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// Provides data for a cancelable event that can also be marked as handled.
    /// </summary>
    public class HandledEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Handled is separate from Cancel, which comes from CancelEventArgs; a handler can set
        /// either or both.
        /// </summary>
        private bool handled;
        /// <summary>
        /// Initializes a new instance of the HandledEventArgs class.
        /// </summary>
        /// <param name="cancel">The initial value of the Cancel property.</param>
        public HandledEventArgs(bool cancel) : base(cancel)
        {
        }
        /// <summary>
        /// Gets or sets a value indicating whether the event was handled.
        /// </summary>
        public bool Handled
        {
            get
            {
                return handled;
            }
            set
            {
                handled = value;
            }
        }
    }

    /// <summary>
    /// Provides data for the RowDeleting and RowUpdating events.
    /// </summary>
    public class GridDataSourceControlRowUpdateEventArgs : HandledEventArgs
    {
        private OrderedDictionary keys;
        private OrderedDictionary oldValues;
        private int rowIndex;
        private OrderedDictionary values;
        /// <summary>
        /// Initializes a new instance of the GridDataSourceControlRowUpdateEventArgs class.
        /// </summary>
        /// <param name="rowIndex">The index of the row to be updated.</param>

        public GridDataSourceControlRowUpdateEventArgs(int rowIndex) : base(false)
        {
            this.rowIndex = rowIndex;
        }
        /// <summary>
        /// Gets a dictionary of primary key column name/value pairs.
        /// </summary>
        /// <returns>A System.Collections.Specialized.IOrderedDictionary of primary key column
        ///  name/value pairs.</returns>
        public IOrderedDictionary Keys
        {
            get
            {
                // The dictionaries are created on first read, so these getters never return null
                // and an unused event allocates none.
                if (keys == null)
                {
                    keys = new OrderedDictionary();
                }
                return keys;
            }

        }
        /// <summary>
        /// Gets a dictionary of new column name/value pairs.
        /// </summary>
        /// <returns>A System.Collections.Specialized.IOrderedDictionary of new column name/value 
        /// pairs.</returns>
        public IOrderedDictionary NewValues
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
        /// <summary>
        /// Gets a dictionary of original column name/value pairs.
        /// </summary>
        /// <returns>A System.Collections.Specialized.IOrderedDictionary of original column 
        /// name/value pairs.</returns>
        public IOrderedDictionary OldValues
        {
            get
            {
                if (oldValues == null)
                {
                    oldValues = new OrderedDictionary();
                }
                return oldValues;
            }
        }
        /// <summary>
        /// Gets the index of the row being edited.
        /// </summary>
        /// <returns>The index of the row being edited.</returns>
        public int RowIndex
        {
            get
            {
                return rowIndex;
            }
        }
    }
    /// <summary>
    /// Provides data for the RowDeleted and RowUpdated events.
    /// </summary>
    public class GridDataSourceControlRowUpdatedEventArgs : EventArgs
    {
        private int affectedRows;
        private Exception exception;
        private bool exceptionHandled;
        private bool keepInEditMode;
        private IOrderedDictionary keys;
        private IOrderedDictionary oldValues;
        private IOrderedDictionary values;
        /// <summary>
        /// Initializes a new instance of the GridDataSourceControlRowUpdatedEventArgs class.
        /// </summary>
        /// <param name="affectedRows">The number of rows affected during an update operation.</param>
        /// <param name="e">An exception that is thrown during an update operation.</param>
        public GridDataSourceControlRowUpdatedEventArgs(int affectedRows, Exception e)
        {
            // The exception may be null when the operation succeeded; ExceptionHandled and
            // KeepInEditMode start false.
            this.affectedRows = affectedRows;
            this.exceptionHandled = false;
            this.exception = e;
            this.keepInEditMode = false;
        }
        /// <summary>
        /// Gets the number of rows affected during an update operation.
        /// </summary>
        /// <returns>The number of rows affected.</returns>
        public int AffectedRows
        {
            get
            {
                return affectedRows;
            }
        }
        /// <summary>
        /// Gets a reference to the exception that was raised during the update operation (if one was raised).
        /// </summary>
        /// <returns>The exception that is raised during the update operation.</returns>
        public Exception Exception
        {
            get
            {
                return exception;
            }
        }
        /// <summary>
        /// Gets or sets a value that indicates whether an exception that is thrown during an update 
        /// operation was handled.
        /// </summary>
        /// <returns>true if the exception was handled and should not be rethrown; otherwise, false.</returns>
        public bool ExceptionHandled
        {
            get
            {
                return exceptionHandled;
            }
            set
            {
                exceptionHandled = value;
            }
        }
        /// <summary>
        /// Gets or sets a value that indicates whether to keep the row in edit mode.
        /// </summary>
        /// <returns>true if the row should continue to be edited; otherwise, false.</returns>
        public bool KeepInEditMode
        {
            get
            {
                return keepInEditMode;
            }
            set
            {
                keepInEditMode = value;
            }
        }
        /// <summary>
        /// Gets a dictionary of primary key column name/value pairs.
        /// </summary>
        /// <returns>A System.Collections.Specialized.IOrderedDictionary of primary key 
        /// column name/value pairs.</returns>
        public IOrderedDictionary Keys
        {
            get
            {
                // The getter creates an empty dictionary only if SetKeys has not supplied one or
                // was given null.
                if (keys == null)
                {
                    keys = new OrderedDictionary();
                }
                return keys;
            }
        }
        /// <summary>
        /// Gets a dictionary of new column name/value pairs.
        /// </summary>
        /// <returns>A System.Collections.Specialized.IOrderedDictionary of new column name/value 
        /// pairs.</returns>
        public IOrderedDictionary NewValues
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
        /// <summary>
        /// Gets a dictionary of original column name/value pairs.
        /// </summary>
        /// <returns>A System.Collections.Specialized.IOrderedDictionary of original column name/value 
        /// pairs.</returns>
        public IOrderedDictionary OldValues
        {
            get
            {
                if (oldValues == null)
                {
                    oldValues = new OrderedDictionary();
                }
                return oldValues;
            }
        }
        internal void SetKeys(IOrderedDictionary keys)
        {
            // The caller's dictionary is held by reference, so changes made by handlers show in
            // the caller's instance.
            this.keys = keys;
        }
        internal void SetNewValues(IOrderedDictionary newValues)
        {
            this.values = newValues;
        }
        internal void SetOldValues(IOrderedDictionary oldValues)
        {
            this.oldValues = oldValues;
        }
    }

    /// <summary>
    /// Provides data for the RowInserting event.
    /// </summary>
    public class GridDataSourceControlRowAddingEventArgs : HandledEventArgs
    {
        private OrderedDictionary values;
        /// <summary>
        /// Initializes a new instance of the GridDataSourceControlRowAddingEventArgs class.
        /// </summary>
        public GridDataSourceControlRowAddingEventArgs()
            : base(false)
        {
        }
        /// <summary>
        /// Gets a dictionary of new column name/value pairs.
        /// </summary>
        /// <returns>A System.Collections.Specialized.IOrderedDictionary of new column name/value pairs.
        /// </returns>
        public IOrderedDictionary NewValues
        {
            get
            {
                // Created on first read, so handlers always get a dictionary they can add new
                // values to.
                if (values == null)
                {
                    values = new OrderedDictionary();
                }
                return values;
            }
        }
    }
}
