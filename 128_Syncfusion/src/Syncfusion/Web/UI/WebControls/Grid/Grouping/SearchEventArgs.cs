using System.ComponentModel;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	/// <summary>
	/// Occurs when the Search or <b>SearchAsync</b> method 
	/// is invoked and before the searching takes place.
	/// </summary>
	/// <remarks>
	/// <para>
	/// You would use the SearchEventArgs class to retrieve 
    /// <see cref="P:Syncfusion.Web.UI.WebControls.Grid.Grouping.SearchEventArgs.SearchString"/>
	/// and determine handling logic for the event. 
	/// </para>
	/// </remarks>
	public class SearchEventArgs : CancelEventArgs
	{
		private string _searchString;

		/// <summary>
		/// Initializes a new instance of the <see cref="SearchEventArgs"/> class.
		/// </summary>
		/// <param name="searchString">The search string value that is passed as a parameter.</param>
        public SearchEventArgs(string searchString)
		{
			// Stored without a null check, so SearchString may be null or empty.
			_searchString = searchString;
		}

		/// <summary>
		/// Gets the search string value that app user passes as a parameter 
		/// for the search operation to be performed. 
		/// </summary>
		/// <value>The search string value that is passed as a parameter.</value>
		public string SearchString
		{
			get { return _searchString; }
		}
	}

}
