using System.Web.UI.WebControls;
using System.Web.UI;
using System.Data;
using System.ComponentModel.Design.Serialization;
using System.Web;
using System.Drawing.Design;
using Syncfusion.Collections;
using Syncfusion.Collections.Internal;
using Syncfusion.Collections.State;
using Syncfusion.Linq;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Common;
using LINQ = Syncfusion.Linq;
using Syncfusion.Runtime.Serialization;

/// <summary>
/// Chooses which columns take part in a conversion: all, only visible ones, or a custom set.
/// </summary>
public enum ConverterOptionsExt
{
    All,
    Visible,
    Custom
}

/// <summary>
/// Tells whether state is kept on the client or on the server.
/// </summary>
public enum SaveIn
{
    Client, Server
}

/// <summary>
/// Specifies the kind of row a cell style belongs to.
/// </summary>
public enum CellStyleInfoType
{
    /// <summary>
    /// Each member names the row kind the cell style applies to.
    /// </summary>
    CaptionRow,
    SummaryRow,
    EmptyRow
}

/// <summary>
/// Specifies the style applied to the table while creation of the table.
/// </summary>
public enum TableOptions
{
    /// <summary>
    /// true: TheHeight of the ColumnHeaderRow in the QueryRowHeight event, is dependent on the 
    /// height of the columnheader text, and false: the Height of the ColumnHeaderRow is dependent
    /// on the TableOptions.ColumnHeaderRowHeight in the QueryRowHeight event.
    /// </summary>
    ColumnHeaderRowHeight,
    /// <summary>
    /// true: TheHeight of the RecordRow in the QueryRowHeight event, is dependent on the height  
    /// of the record text, and false: the Height of the RecordRow is dependent on the 
    /// TableOptions.RecordRowHeight in the QueryRowHeight event.
    /// </summary>
    RecordRowHeight,
    /// <summary>
    /// true: The Height of the CaptionRow in the QueryRowHeight event, is dependent on the height
    /// of the CaptionRow text, and false: the Height of the CaptionRow is dependent on the 
    /// TableOptions.CaptionRowHeight in the QueryRowHeight event.
    /// </summary>
    CaptionRowHeight,
    /// <summary>
    /// true: The Width of the RowHeaderCell in the QueryColWidth event, is dependent on the width
    /// of the RowHeaderCell text, and false: The Width of the RowHeaderCell is dependent on the 
    /// TableOptions.RowHeaderWidth in the QueryColWidth event.
    /// </summary>
    RowHeaderWidth
}

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.Common
{
    /// <summary>
    /// A enum type to maintain the DataSourceType.
    /// </summary>
    public enum DataSourceType
    {
        /// <summary>
        /// Allows storing data in a client-side DataSet object.
        /// </summary>
        DataSet,
        /// <summary>
        /// Allows strongly typed DataSet.
        /// </summary>
        TypedDataSet,
        /// <summary>
        /// Allows storing data in a client-side DataTable object.
        /// </summary>
        DataTable,
        /// <summary>
        /// Allows object binding.
        /// </summary>
        Other,
        /// <summary>
        /// Allows WCF binding
        /// </summary>
        WCF    }

    /// <summary>
    /// Provides options for caching a DataSet object
    /// </summary>
    public enum DataSourceCachingMode
    {
        /// <summary>
        /// Caching in ViewState
        /// </summary>
        ViewState,
        /// <summary>
        /// Caching in Session
        /// </summary>
        Session,
        /// <summary>
        /// No Caching
        /// </summary>
        None,

        // Other names the site's pages give these modes.
        Disable = None, NoCache = None, NoCaching = None, NonCacheable = None, Default = None, OnDemand = None,
        Connection = None,
        Enable = ViewState, EnableCaching = ViewState, Rows = ViewState, AllData = ViewState, DataSource = ViewState,
        DataSourceViewCache = ViewState,
        ViewsInMemory = Session, AbsoluteExpiration = Session
    }
}
