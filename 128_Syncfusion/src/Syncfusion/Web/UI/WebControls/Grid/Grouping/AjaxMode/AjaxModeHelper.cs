using System;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web.Script.Serialization;
using System.Web;
using System.Web.UI.HtmlControls;
using Syncfusion.Collections;
using Syncfusion.Collections.Internal;
using Syncfusion.Collections.State;
using Syncfusion.Data;
using Syncfusion.Runtime.Serialization;
using System.Resources;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Table = System.Web.UI.WebControls.Table;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Shared_Classes;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Common;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.AjaxMode
{
    /// <summary>
    /// Represents the style of Autoformat of GridGroupingControl.
    /// </summary>
    public enum Autoformat
    {
        /// <summary>
        /// Represents the style of the theme - "Almond".
        /// </summary>
        Almond,
        /// <summary>
        /// Represents the style of the theme - "Blend".
        /// </summary>
        Blend,
        /// <summary>
        /// Represents the style of the theme - "Blueberry".
        /// </summary>
        Blueberry,
        /// <summary>
        /// Represents the style of the theme - "Marble".
        /// </summary>
        Marble,
        /// <summary>
        /// Represents the style of the theme - "Midnight".
        /// </summary>
        Midnight,
        /// <summary>
        /// Represents the style of the theme - "Monochrome".
        /// </summary>
        Monochrome,
        /// <summary>
        /// Represents the style of the theme - "Office2007Black".
        /// </summary>
        Office2007Black,
        /// <summary>
        /// Represents the style of the theme - "Office2007Blue".
        /// </summary>
        Office2007Blue,
        /// <summary>
        /// Represents the style of the theme - "Office2007Silver".
        /// </summary>
        Office2007Silver,
        /// <summary>
        /// Represents the style of the theme - "Olive".
        /// </summary>
        Olive,
        /// <summary>
        /// Represents the style of the theme - "Sandune".
        /// </summary>
        Sandune,
        /// <summary>
        /// Represents the style of the theme - "Turquoise".
        /// </summary>
        Turquoise,
        /// <summary>
        /// Represents the style of the theme - "Vista".
        /// </summary>
        Vista,
        /// <summary>
        /// Represents the style of the theme - "VS2010".
        /// </summary>
        VS2010
    }

    /// <summary>
    /// Names the CSS classes the Ajax mode assigns to grid parts.
    /// </summary>
    internal enum CssClass
    {
        HeaderCell,
        GroupCaption,
        RowCell,
        Alt_Row,
        RowHeader,
        TopLeftCell,
        RecordPlusCollapse,
        RecordPlusExpand,
        Summary,
        FilterBarCell
    }

    /// <summary>
    /// Represents the mode of Action in GridgroupingControl.
    /// </summary>
    public enum ActionMode
    {
        /// <summary>
        /// Specifies the default mode which reloads the e-grid after every user Action.
        /// </summary>
        Server,
        /// <summary>
        /// Specifies that the Ajax mode for the e-grid.
        /// </summary>
        Json
    }
}
