namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	/// <summary>
	/// Represents the event data for the GridButtonBarItem.BeforeClick, GridButtonBarItem.AfterClick events in the associated 
	/// Button Bar control. 
	/// </summary>
	public class ButtonBarItemClickEventArgs : ControlElementEventArgs
	{
		private ButtonBarItem buttonBarItem = null;
		private object newValue;

		/// <summary>
		/// Initializes a new instance of the <see cref="ButtonBarItemClickEventArgs"/> class.
		/// </summary>
		/// <param name="buttonBarItem">The source of the event</param>
		public ButtonBarItemClickEventArgs(ButtonBarItem buttonBarItem) : this(buttonBarItem, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ButtonBarItemClickEventArgs"/> class.
		/// </summary>
		/// <param name="buttonBarItem">The source of the event</param>
		/// <param name="newValue">An optional value that is applicable and associated for processing the event.</param>
		public ButtonBarItemClickEventArgs(ButtonBarItem buttonBarItem, object newValue)
		{
			// Neither argument is checked, so ButtonBarItem may be null as well as NewValue.
			this.buttonBarItem = buttonBarItem;
			this.newValue = newValue;
		}

		/// <summary>
		/// Gets a reference that represents the source of the event, which is associated Button Bar Item control.
		/// </summary>
		public ButtonBarItem ButtonBarItem
		{
			get { return buttonBarItem; }
		}

		/// <summary>
		/// Gets a reference that represents an optional value that is applicable and associated for processing the event.
		/// </summary>
		/// <value>The new value.</value>
		public object NewValue
		{
			get { return newValue; }
		}
	}

}
