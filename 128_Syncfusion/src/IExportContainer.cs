using System.Web.UI.WebControls;

/// <summary>
/// The methods implemented in this interface returns the Gridtable and the 
/// upper level table for grid control while exporting.
/// </summary>
/// <example>
/// This class acts as the control which implements IExportContainer.
/// <code>
/// public class Grid : Grid, IExportContainer
///   {
///      Table topLevelTable;
///      GridTable gridTable;
///      protected override void Render(HtmlTextWriter writer)
///      {
///       }
///      indexer for the property TopLevelTable of the table.
///      public System.Web.UI.WebControls.Table TopLevelTable
///      {
///          get
///          {
///              return (Table)this.topLevelTable;
///          }
///          set
///          {
///              this.topLevelTable = value;
///          }
///      }
///     indexer for the property GridTable of the gridtable.
///      public Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTable GridTable
///      {
///          get
///          {
///              return this.gridTable;
///          }
///          set
///          {
///              this.gridTable = value;
///          }
///      }
///  }
/// </code>
/// </example>
public interface IExportContainer
{
	/// <summary>
	/// Specifies the GridTable.
	/// </summary>
	/// <example>
	/// This indexer is used in the property to get and set the GridTable.
	/// <code>
	///    indexer for the property GridTable of the gridtable.
	///      public Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTable GridTable
	///      {
	///          get
	///          {
	///              return this.gridTable;
	///          }
	///          set
	///          {
	///              this.gridTable = value;
	///          }
	///      }      
	/// </code>
	/// </example>
	Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTable GridTable
	{
		// The grid table of the control being exported.
		get; set;
	}

	/// <summary>
	/// Specifies the upper level Table.
	/// </summary>
	/// <example>
	/// This indexer is used in the property to get and set the upper level table.
	/// <code>
	///     indexer for the property TopLevelTable of the table.
	///      public System.Web.UI.WebControls.Table TopLevelTable
	///      {
	///          get
	///          {
	///              return (Table)this.topLevelTable;
	///          }
	///          set
	///          {
	///              this.topLevelTable = value;
	///          }
	///      }      
	/// </code>
	/// </example>
	Table TopLevelTable
	{
		// The outermost rendered table that the export reads from.
		get; set;
	}

}
