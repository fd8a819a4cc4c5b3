using System;
using System.Collections;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	/// <summary>
	/// Represents the event data for the SingleValueUserControl recreation implementation.
	/// </summary>
	public class RecreateControlsEventArgs : EventArgs
	{
		private IDictionary temporaryState;

		/// <summary>
		/// Initializes a new instance of the <see cref="RecreateControlsEventArgs"/> class.
		/// </summary>
		/// <param name="temporaryState">State of the temporary.</param>
		public RecreateControlsEventArgs(IDictionary temporaryState)
		{
			// The dictionary is kept by reference, so changes made through TemporaryState are seen
			// by whoever passed it in.
			this.temporaryState = temporaryState;
		}

		/// <summary>
		/// Gets the temporary state.
		/// </summary>
		/// <value>The state of the temporary.</value>
		public IDictionary TemporaryState
		{
			get { return temporaryState; }
		}
	}
}
