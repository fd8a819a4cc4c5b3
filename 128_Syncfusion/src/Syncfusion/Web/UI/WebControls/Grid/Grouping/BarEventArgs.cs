using System;
using System.Web;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	/// <summary>
	/// Represents the event data for the GridControl.ButtonBar.Initializing and GridControl.ButtonBar.Populating event.
	/// This class cannot be inherited.
	/// </summary>
	public sealed class BarEventArgs : EventArgs
	{
		private ButtonBarRow bar;

		/// <summary>
		/// Initializes a new instance of the <see cref="BarEventArgs"/> class.
		/// </summary>
		/// <param name="bar">The bar.</param>
		public BarEventArgs(ButtonBarRow bar)
		{
			this.bar = bar;
		}

		/// <summary>
		/// Gets the event associated Button BarRow instance.
		/// </summary>
		/// <value>The bar row.</value>
		public ButtonBarRow BarRow
		{
			get { return bar; }
		}
	}

}
