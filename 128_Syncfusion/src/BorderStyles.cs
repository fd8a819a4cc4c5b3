using System.Web.UI;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using System.Resources;
using System.Web.UI.WebControls;
using System.Web;
using Syncfusion.Linq;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Shared_Classes;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Common;
using LINQ = Syncfusion.Linq;



/// <summary>
/// Specifies the borders to which a style is applied.
/// </summary>
public enum BorderStyles
{
    /// <summary>
    /// All
    /// </summary>
    All,
    /// <summary>
    /// Left
    /// </summary>
    Left,
    /// <summary>
    /// Top
    /// </summary>
    Top,
    /// <summary>
    /// Bottum
    /// </summary>
    Bottum,
    /// <summary>
    /// Right
    /// </summary>
    Right,
    /// <summary>
    /// Right Bottum
    /// </summary>
    RightBottum
}
