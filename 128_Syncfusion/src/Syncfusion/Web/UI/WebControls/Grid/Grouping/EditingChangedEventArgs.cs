using System;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	/// <summary>
	/// Represents the event data for the GridControl.EditingChagned event.
	/// </summary>
	public class EditingChangedEventArgs : EventArgs
	{
		// Private Variables
		private object _previousInstance;
		private object _changedInstance;
		private EditingChangeAction _action;
		private GridColumnDescriptor _column;

		/// <summary>
		/// Initializes a new instance of the <see cref="EditingChangedEventArgs"/> class.
		/// </summary>
		public EditingChangedEventArgs()
		{
		}

		/// <summary>
		/// Gets or sets a <see cref="WebRecord"/> instance holding the value of the current editing item before 
		/// editing has commenced or before the editing values are committed.
		/// </summary>
		/// <value>The previous instance.</value>
		public object PreviousInstance
		{
			// Typed as object, so readers must cast to the record type they expect.
			get { return _previousInstance; }
			set { _previousInstance = value; }
		}

		/// <summary>
		/// Gets or sets a <see cref="WebRecord"/> instance holding the editing value of the current editing item 
		/// after editing has commenced or after the editing values are committed.
		/// </summary>
		/// <value>The changed instance.</value>
		public object ChangedInstance
		{
			get { return _changedInstance; }
			set { _changedInstance = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="EditingChangeAction">EditingChangeAction</see> that specifies the type of editing change.
		/// </summary>
		/// <value>The action.</value>
		public EditingChangeAction Action
		{
			get { return _action; }
			set { _action = value; }
		}

		/// <summary>
		/// Gets or sets a reference to the column that has been changed.
		/// </summary>
		/// <value>The column.</value>
		public GridColumnDescriptor Column
		{
			get { return _column; }
			set { _column = value; }
		}
	}

}
