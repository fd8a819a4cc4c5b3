namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	/// <summary>
	/// Interface for creating the PassThroughGroupingControl.
	/// </summary>
	/// <example>
	/// This class shows new PassThroughGroupingControl class and implements IPassThroughGroupingControl.
	/// <code>
	/// public class PassThroughGroupingControl : GridGroupingControl, IPassThroughGroupingControl
	///   {
	///      IPagingContext _pageContext;
	///      Indexer for the property PageContext.
	///      public IPagingContext PageContext
	///      {
	///          get
	///          {
	///              return this._pageContext;
	///          }
	///          set
	///          {
	///              this._pageContext = value;
	///          }
	///      }
	///     This methods recreates the controls.
	///      public override void DataBind()
	///      {
	///          if (this.PageContext != null)
	///          {
	///              this.PageContext.PageSize = 0;
	///          }
	///          base.DataBind();
	///      }
	///  }     
	/// </code>
	/// </example>
	public interface IPassThroughGroupingControl
	{
		/// <summary>
		/// Specifies the PageContext.
		/// </summary>
		/// <example>
		/// This indexer is used in the property to get and set the PageContext.
		/// <code>
		///    Indexer for the property PageContext.
		///      public IPagingContext PageContext
		///      {
		///          get
		///          {
		///             return this._pageContext;
		///         }
		///         set
		///         {
		///              this._pageContext = value;
		///          }
		///      }      
		/// </code>
		/// </example>
		IPagingContext PageContext
		{
			// The paging state used when the data is bound.
			get; set;
		}

		/// <summary>
		/// Call this method to re-create the controls hierarchy from the datasource.
		/// </summary>
		/// <example>
		/// <code>
		///     This methods recreates the controls.
		///      public override void DataBind()
		///      {
		///          if (this.PageContext != null)
		///          {
		///              this.PageContext.PageSize = 0;
		///          }
		///          base.DataBind();
		///      }     
		/// </code>
		/// </example>
		void DataBind();
	}
}
