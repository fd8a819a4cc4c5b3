using System;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	/// <summary>
	/// Represents the event data for the button click events in the Button Bar control. <see cref="ButtonBarItemClickEventArgs"/>
	/// Programmers should use a derived class from this class for performing event initialization
	/// and determine the behavior of the event handler based on these properties.
	/// </summary>
	public class ControlElementEventArgs : EventArgs
	{
		/// <summary>
		/// Starts false; a handler sets it to true to mark the click as dealt with.
		/// </summary>
		private bool handled = false;

		/// <summary>
		/// Gets or sets a value indicating whether [handled].
		/// </summary>
		/// <value><c>true</c> if [handled]; otherwise, <c>false</c>.</value>
		public bool Handled
		{
			get { return handled; }
			set { handled = value; }
		}
	}

}
