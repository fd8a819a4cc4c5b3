using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using System.Drawing;
using Syncfusion.Web.UI.WebControls.Shared;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    [System.ComponentModel.ToolboxItem(false)]
    class RowButtonControl : ImgButtonControl
    {
        /// <summary>
        /// Called when [before render outer table].
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void OnBeforeRenderOuterTable(HtmlTextWriter writer)
        {
            // The row button table fills the full height of its container.
            writer.AddAttribute(HtmlTextWriterAttribute.Height, "100%");
            // A percentage width is replaced by "100%"; any other unit is written as given, for
            // example "80px".
            writer.AddAttribute(HtmlTextWriterAttribute.Width, Width.Type != UnitType.Percentage ? Width.ToString() : "100%");
        }

        /// <summary>
        /// Called when [before render outer table data].
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void OnBeforeRenderOuterTableData(HtmlTextWriter writer)
        {
            // Border color is written only when one is set, as an HTML color string such as
            // "#FF0000".
            if (!BorderColor.IsEmpty)
            {
                writer.AddStyleAttribute("border-color", ColorTranslator.ToHtml(BorderColor));
            }
        }
    }
}
