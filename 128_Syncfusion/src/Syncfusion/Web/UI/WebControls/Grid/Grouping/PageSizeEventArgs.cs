using System.ComponentModel;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	/// <summary>
	/// Represents the event data for the <b>GridControl.PageSize</b> event.
	/// </summary>
	public class PageSizeEventArgs : CancelEventArgs
	{
		private int pageSize;

		/// <summary>
		/// Initializes a new instance of the <see cref="PageSizeEventArgs"/> class.
		/// </summary>
		/// <param name="pageSize">Size of the page.</param>
		public PageSizeEventArgs(int pageSize)
		{
			this.pageSize = pageSize;
		}

		/// <summary>
		/// Gets the new size of the page that must be set.
		/// </summary>
		/// <value>The size of the page.</value>
		public int PageSize
		{
			get { return pageSize; }
		}
	}

}
